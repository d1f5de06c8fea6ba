/*
 * Turns an object graph into XML by reflection and builds objects back from such XML. Writing
 * walks public fields and writable properties. Values of a known simple type become attributes
 * named after the member, while other values become child elements under a Properties or Fields
 * element, each tagged with __Class__ and __Assembly__; List<T> items go under a MemberCollection
 * element. Reading creates each object from its __Class__ name, then fills fields before
 * properties from attributes or same-named child elements, with GetValue parsing what SetValue
 * formatted. The instance keeps a list of objects already written in the current run and a
 * registry of classes that may be created where no expected type says where to look, so register
 * classes before reading a root.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Diagnostics;

namespace Semantics.Serialization
{
    /// <summary>
    /// Derives from XmlDocument so the document being written is the instance itself; ToXML and
    /// SaveObjectToFile clear and rebuild it on each call, so the instance holds only the latest
    /// output.
    /// </summary>
    public class XMLSerial : XmlDocument
    {
        public class IsSelfXmlize : Attribute
        {
            public bool isSelfXmlize;
            public IsSelfXmlize(bool self)
            {
                isSelfXmlize = self;
            }
        }

        /// <summary>
        /// Marks a member to leave out: writing skips fields and properties carrying it (inherited
        /// attributes included), and reading skips fields carrying it.
        /// </summary>
        public class NonXmlize : Attribute { public NonXmlize() { } }


        /// <summary>
        /// Objects written so far in the current run. List.IndexOf compares with Equals, so an
        /// object equal to one already written gets an element with only its class attributes and
        /// no content, which is what stops reference cycles.
        /// </summary>
        private List<object> SerializedObjects = new List<object>();
        /// <summary>
        /// Set true by FromXML and FromXml(object, string) while they run and reset to false when
        /// they finish; FromXmlDocument also resets it.
        /// </summary>
        protected bool InProgram = false;


        //----------------------------------------
        private SortedList<string, Type> ClassRegistries = new SortedList<string, Type>();
        
        /// <summary>
        /// Registers a type under its full name, the same text __Class__ holds;
        /// CreateObjectFromXmlElement and SwapListAssembly look here first. SortedList.Add throws
        /// on a second registration of the same full name.
        /// </summary>
        public void RegisterClass(Type type) { ClassRegistries.Add(type.FullName, type); }

        //========================================
        const int MaxDepth = 20;


        /// <summary>
        /// Clearing SerializedObjects first makes cycle tracking start fresh for each call; the
        /// result is the whole document as one string.
        /// </summary>
        public string ToXML(object o)
        {
            this.RemoveAll();
            SerializedObjects.Clear();
            this.AppendChild(ToXmlElement(o));

            StringWriter stringwriter = new StringWriter();
            XmlTextWriter writer = new XmlTextWriter(stringwriter);

            this.WriteTo(writer);

            return stringwriter.ToString();
        }

        /// <summary>
        /// Makes an element named by the object's short type name, e.g. &lt;Customer&gt; for a
        /// Customer. A string is stored as inner text, and anything else is filled by the private
        /// overload starting at depth 0. Passing null throws at GetType.
        /// </summary>
        public XmlElement ToXmlElement(object o)
        {
            XmlElement element = CreateObjectElement(o.GetType(), o.GetType().Name );
            
            if (o is string)
            {
                element.InnerText = (string)o;
            }
            else ToXmlElement(o, element, 0);

            return element;
        }

        private void ToXmlElement(object obj, XmlElement element, int depth)
        {
            // This check comes before the depth test, so an object seen again returns silently and
            // its element keeps only __Class__ and __Assembly__.
            if (SerializedObjects.IndexOf(obj) != -1) return;
            SerializedObjects.Add(obj);

            // The root is depth 0 and each nested member object adds 1, so the exception fires at
            // depth 21, the 22nd level.
            if (depth > MaxDepth) throw new Exception("Overflow!");


            //--------------------------------------------------
            //Save the properties
            XmlElement pelement = CreateElement("Properties");
                // Properties and Fields child elements are appended even when they end up empty.
                element.AppendChild(pelement);
            Type type = obj.GetType();
            PropertyInfo[] pies = type.GetProperties();

            XmlAttribute attribute = null;

            for (int j = 0; j < pies.Length; j++)
            {
                PropertyInfo pi = (PropertyInfo)pies[j];

                // Only writable properties are kept, since reading sets them back; read-only ones
                // such as List<T>.Count are skipped while the settable Capacity is written.
                if(!pi.CanWrite) continue;
                
                Object[] attrs = pi.GetCustomAttributes(typeof(NonXmlize), true);

                if (attrs.Length > 0) continue;

                attrs = pi.GetCustomAttributes(typeof(NonSerializedAttribute), true);
                if (attrs.Length > 0) continue;

                // Indexers are reflected as a property named Item and need index arguments, which
                // GetValue(obj, null) does not pass.
                if (pi.Name == "Item") continue;





                object o = pi.GetValue(obj, null);
                // Null values write nothing, so on reading the member keeps whatever its
                // constructor set.
                if (o == null) continue;
                string text;
                // The declared type decides the form: an int property with value 5 becomes
                // attribute X="5", while a property declared as object holding 5 is not matched by
                // SetValue and becomes a child element.
                if (SetValue(pi.PropertyType, o, out text))
                {
                    attribute = CreateAttribute(pi.Name);
                        attribute.Value = (text);
                    element.Attributes.Append(attribute);
                }
                else
                {
                    // The child element is named after the property but tagged with the runtime
                    // type, so a subclass value can be recreated on reading.
                    XmlElement pelement1 = CreateObjectElement(o.GetType(), pi.Name );
                    
                    ToXmlElement(o, pelement1, depth + 1 );
                    pelement.AppendChild(pelement1);

                }
            }

            //--------------------------------------------------
            //Save the Fields
            FieldInfo[] fies = type.GetFields();

            XmlElement felement = CreateElement("Fields");
            element.AppendChild(felement);

            // GetFields returns public fields, static ones included; this loop writes them, while
            // FromXmlElement skips statics when reading.
            foreach (FieldInfo fi in fies)
            {
                Object[] attrs = fi.GetCustomAttributes(typeof(NonXmlize), true);
                if (attrs.Length > 0) continue;

                attrs = fi.GetCustomAttributes(typeof(NonSerializedAttribute), true);
                if (attrs.Length > 0) continue;

                object o = fi.GetValue(obj);
                if (o == null) continue;
                
                string text;
                // Simple field values become attributes on the object's own element, sharing it
                // with property attributes and with __Class__ and __Assembly__.
                if (SetValue(fi.FieldType, o, out text))
                {
                    attribute = CreateAttribute(fi.Name);
                        attribute.Value = (text);

                    element.Attributes.Append(attribute);
                }
                else
                {
                    XmlElement felement1 = CreateObjectElement(o.GetType(), fi.Name );

                    ToXmlElement(o, felement1, depth + 1);
                    felement.AppendChild(felement1);

                }
            }

            //-------------------------------
            if (type.Name == "List`1")
            {
                // A List<T>, matched by the type name List`1, gets its items under
                // MemberCollection in index order, in addition to its Properties and Fields.
                XmlElement csElement = CreateElement("MemberCollection");
                element.AppendChild(csElement);

                string eltype = type.FullName.Substring(type.FullName.IndexOf("[["));

                IList list = (IList)obj;
                for (int i = 0; i < list.Count; ++i)
                {
                    object item = list[i];
                    // Null items are dropped, so a list containing nulls reads back shorter with
                    // later items moved up.
                    if (item == null) continue;

                    XmlElement itemE;
                    string itemText;
                    // Items are tested by runtime type: a List<int> holding 3 yields an Int32
                    // element tagged System.Int32 with inner text 3.
                    if (SetValue(item.GetType(), item, out itemText))
                    {
                        itemE = CreateObjectElement(item.GetType(), item.GetType().Name);
                        itemE.InnerText = itemText;
                    }
                    else itemE = ToXmlElement(item);
                    csElement.AppendChild(itemE);
                }
            }

        }

        /// <summary>
        /// Formats a value as attribute text when the type's short Name is one listed below, and
        /// returns false otherwise so the caller writes a child element. Most types use ToString,
        /// e.g. a Point gives "{X=1,Y=2}", which GetValue parses back.
        /// </summary>
        public bool SetValue(Type type, object o, out string text)
        {

            switch (type.Name)
            {
                case "Boolean":
                case "String":
                case "Byte":
                case "Int16":
                case "Int32":
                case "Int64":
                case "UInt16":
                case "UInt32":
                case "UInt64":
                case "Rectangle":
                case "RectangleF":
                case "Point":
                case "Size":
                case "SizeF":
                case "Color":
                case "Single":
                case "Decimal":
                case "Double":
                case "Font":
                case "Guid":
                    text = o.ToString();
                    break;
                case "DateTime":
                    // DateTime and TimeSpan are written as tick counts, e.g. a one-second TimeSpan
                    // gives "10000000", which GetValue passes to the matching constructor.
                    text = ((DateTime)o).Ticks.ToString();
                    break;
                case "TimeSpan":
                    text = ((TimeSpan)o).Ticks.ToString();
                    break;
                default:
                    // Enums are recognized by the base type System.Enum and written as ToString
                    // text, which Enum.Parse reads back.
                    if (type.BaseType != null && type.BaseType.Name == "Enum")
                        text = o.ToString();
                    else
                    {
                        text = null;
                        return false;
                    }
                    break;
            }

            return true;
        }

        /// <summary>
        /// Tags an element with the type's full name and assembly full name; reading picks the type
        /// from __Class__ and returns null for an element lacking __Assembly__.
        /// </summary>
        public XmlElement CreateObjectElement(Type type, string name)        
        {
            XmlElement element = CreateElement(name);
	        element.Attributes.Append( CreateAttribute("__Class__") ).Value = (type.FullName);
            element.Attributes.Append( CreateAttribute("__Assembly__") ).Value = (type.Assembly.FullName);

            return element;
        }

        //==============================================
        public object LoadOjectFromFile(string filename)
        {
            XmlDocument reader = new XmlDocument();
            // A null resolver means the parser fetches no external resources such as DTDs or
            // entities.
            reader.XmlResolver = null;
            reader.Load(filename);
            // The root is created with no expected type, so its class must be registered.
            return FromXmlDocument(reader);
        }


        /// <summary>
        /// Fills an existing object instead of creating one, so the root needs no registration; its
        /// complex members are still created from the document.
        /// </summary>
        public void LoadOjectFromFile(object o, string filename)
        {
            XmlDocument reader = new XmlDocument();
            reader.XmlResolver = null;
            reader.Load(filename);

            XmlNode element = reader.ChildNodes[0];

            FromXmlElement(o, element);            
        }

        /// <summary>
        /// Builds the same document ToXML does and writes it with XmlDocument.Save, giving a file
        /// LoadOjectFromFile can read.
        /// </summary>
        public void SaveObjectToFile(object o, string filename)
        {
            this.RemoveAll();
            SerializedObjects.Clear();
            this.AppendChild(ToXmlElement(o));

            StringWriter stringwriter = new StringWriter();
            XmlTextWriter writer = new XmlTextWriter(stringwriter);

            this.WriteTo(writer);

            string text = stringwriter.ToString();

            this.Save(filename);
        }

        ////-------------------------------------------

        // Interpret
        public object FromXML(string xml)
        {
            InProgram = true;

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xml);

            return FromXmlDocument(doc);
        }

        /// <summary>
        /// The root is created from __Class__ with expected type null, which only a registered
        /// class passes, then filled from the same element.
        /// </summary>
        public object FromXmlDocument(XmlDocument xmldoc)
        {
            XmlNode element = xmldoc.ChildNodes[0];

            object obj = CreateObjectFromXmlElement(element, null);

            FromXmlElement(obj, element);

            InProgram = false;
            return obj;
        }

        /// <summary>
        /// The root's __Class__ is not compared with o's type; members are matched by name against
        /// o's own fields and properties.
        /// </summary>
        public void FromXml(object o, string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xml);

            XmlNode element = doc.ChildNodes[0];
            InProgram = true; 

            FromXmlElement(o, element);

            InProgram = false;
        }

        //----------------------------
        public virtual void FromXmlElement(object obj, XmlNode element)
        {
            Type type = obj.GetType();

            // First process Fields

            XmlNode felement = GetXmlChildNode(element, "Fields", null);

            FieldInfo[] fies = type.GetFields();
            foreach (FieldInfo fi in fies)
            {
                // Static fields are skipped, so values written for them are not read back.
                if (fi.IsStatic) continue;
                
                object[] attrs = fi.GetCustomAttributes(typeof(NonXmlize), true);
                if (attrs != null && attrs.Length > 0) continue;

                XmlAttribute attribute = element.Attributes[fi.Name];

                if (attribute != null )
                {
                    object o;
                    // An attribute that GetValue cannot parse for the field's type throws, e.g. an
                    // attribute on a member whose type has no text form.
                    if (GetValue(fi.FieldType, attribute.Value, out o))
                        fi.SetValue(obj, o);
                    else
                        throw new Exception("Wrong");
                }
                else
                {
                    if (felement != null)
                    {
                        // GetXmlChildNode throws if two children share the name; the declared type
                        // is passed only for that message.
                        XmlNode feleclemt1 = GetXmlChildNode(felement, fi.Name, fi.FieldType);
                        if (feleclemt1 != null)
                        {
                            // Builds a new value of the declared type, which the child's __Class__
                            // may narrow to a registered class or an assignable class from the
                            // same assembly.
                            object fo = FromXmlElement(fi.FieldType, feleclemt1);

                            fi.SetValue(obj, fo);
                        }
                    }
                }


            }

            //------------------------------------------------
            // Second process Properties

            XmlNode pelement = GetXmlChildNode(element, "Properties", null);

            PropertyInfo[] pies = type.GetProperties();

            for (int j = 0; j < pies.Length; j++)
            {
                PropertyInfo pi = pies[j];
                
                // Read-only properties are skipped; NonXmlize is not checked here, but writing
                // leaves such properties out, so they find no attribute or child.
                if (!pi.CanWrite) continue;

                XmlAttribute attribute = element.Attributes[pi.Name];

                if (attribute != null  )
                {
                    object o;
                    if (GetValue(pi.PropertyType, attribute.Value, out o))
                        pi.SetValue(obj, o, null);
                    else
                        throw new Exception("Wrong!");
                }
                else
                {
                    if (pelement != null)
                    {
                        XmlNode pelement1 = GetXmlChildNode(pelement, pi.Name, pi.PropertyType);

                        if (pelement1 != null)
                        {
                            object po = FromXmlElement(pi.PropertyType, pelement1);

                            pi.SetValue(obj, po, null);
                        }
                    }
                }

            }

            // For a List<T>, the other overload builds a separate list from this element's
            // MemberCollection and its items are appended to obj, after any items obj already
            // holds.
            if (type.Name == "List`1")
            {
                IList read = (IList)FromXmlElement(type, element);
                for (int i = 0; i < read.Count; i++)
                    ((IList)obj).Add(read[i]);
            }
        }

        /// <summary>
        /// Parses text written by SetValue back into a value of type, matched by short type name,
        /// and returns false for types it does not handle. Errors thrown by Convert, Parse or the
        /// constructors propagate to the caller.
        /// </summary>
        public bool GetValue(Type type, string text, out object o)
        {
            o = null;

            string cname = type.Name;
            switch (cname)
            {
                case "Boolean":
                    o = System.Convert.ToBoolean(text);
                    break;
                case "Byte":
                    o = System.Convert.ToByte(text);
                    break;
                case "Int16":
                    o = System.Convert.ToInt16(text);
                    break;
                case "Int32":
                    o = System.Convert.ToInt32(text);
                    break;
                case "Int64":
                    o = System.Convert.ToInt64(text);
                    break;
                case "UInt16":
                    o = UInt16.Parse(text);
                    break;
                case "UInt32":
                    o = UInt32.Parse(text);
                    break;
                case "UInt64":
                    o = UInt64.Parse(text);
                    break;
                case "Decimal":
                    o = System.Convert.ToDecimal(text);
                    break;
                case "Single":
                    o = System.Convert.ToSingle(text);
                    break;
                case "Double":
                    o = System.Convert.ToDouble(text);
                    break;
                case "String":
                    o = text;
                    break;
                case "Guid":
                    o = new Guid(text);
                    break;
                case "DateTime":
                    o = new DateTime(System.Convert.ToInt64(text));
                    break;
                case "TimeSpan":
                    o = new TimeSpan(System.Convert.ToInt64(text));
                    break;
                case "Rectangle":
                    Rectangle r = StringToRectangle(text);
                    o = r;
                    break;
                case "Point":
                    // Point text like "{X=1,Y=2}" loses its braces, splits on ',' into "X=1" and
                    // "Y=2", and the text after each '=' gives 1 and 2.
                    text = text.Substring(1, text.Length - 2);
                    string[] txts = text.Split(',');
                    if (txts.Length == 2)
                    {
                        o = new Point(Convert.ToInt32(txts[0].Split('=')[1]), Convert.ToInt32(txts[1].Split('=')[1]));
                    }
                    else throw new Exception("Wrong");
                    break;
                case "Size":
                    text = text.Substring(1, text.Length - 2);
                    txts = text.Split(',');
                    if (txts.Length == 2)
                    {
                        o = new Size(
                            Convert.ToInt32(txts[0].Split('=')[1]),
                            Convert.ToInt32(txts[1].Split('=')[1]));
                    }
                    else throw new Exception("Wrong");
                    break;
                case "RectangleF":
                    text = text.Substring(1, text.Length - 2);
                    txts = text.Split(',');
                    // RectangleF needs exactly four parts, e.g. "{X=0,Y=0,Width=1.5,Height=2}";
                    // any other count throws.
                    if (txts.Length == 4)
                    {
                        o = new RectangleF(
                            Convert.ToSingle(txts[0].Split('=')[1]),
                            Convert.ToSingle(txts[1].Split('=')[1]),
                            Convert.ToSingle(txts[2].Split('=')[1]),
                            Convert.ToSingle(txts[3].Split('=')[1]));
                    }
                    else throw new Exception("Wrong");
                    break;
                case "SizeF":
                    text = text.Substring(1, text.Length - 2);
                    txts = text.Split(',');
                    if (txts.Length == 2)
                    {
                        o = new SizeF(
                            Convert.ToSingle(txts[0].Split('=')[1]),
                            Convert.ToSingle(txts[1].Split('=')[1]));
                    }
                    else throw new Exception("Wrong");
                    break;
                case "Color":
                    {
                        // Color text is either "Color [Red]", read by FromName, or "Color [A=255,
                        // R=1, G=2, B=3]", read as four numbers in ARGB order. Text without '['
                        // leaves o null while still returning true.
                        int left = text.IndexOf('[');
                        if (left != -1)
                        {
                            left++;
                            string name = text.Substring(left, text.IndexOf(']') - left);
                            Color v;
                            if (name.Contains("="))
                            {
                                string[] argb = name.Split(',');
                                v = Color.FromArgb(
                                    Convert.ToInt32(argb[0].Split('=')[1]),
                                    Convert.ToInt32(argb[1].Split('=')[1]),
                                    Convert.ToInt32(argb[2].Split('=')[1]),
                                    Convert.ToInt32(argb[3].Split('=')[1]));
                            }
                            else
                                v = Color.FromName(name);
                            o = v;
                        }
                    }
                    break;
                case "Font":
                    {
                        // text is like "[Font: Name=Microsoft Sans Serif, Size=10, Units=3, GdiCharSet=1, GdiVerticalFont=False]"

                        int left = text.IndexOf('[');
                        if (left != -1)
                        {
                            left++;
                            string name = text.Substring(left, text.IndexOf(']') - left);
                            // Splitting on ':' keeps the part after "Font"; only Name and Size are
                            // read, so Size is 10 when absent and the other listed settings are
                            // not applied.
                            string[] props = name.Split(':')[1].Split(',');
                            string fname = null; 
                            float size = 10;
                            foreach (string p in props)
                            {
                                string[] ps = p.Split('=');
                                cname = ps[0].Trim();
                                switch (cname)
                                {
                                    case "Name":
                                        fname = ps[1].Trim();
                                        break;
                                    case "Size":
                                        size = float.Parse(ps[1].Trim());
                                        break;
                                }
                            }
                            Font v = new Font(fname, size);
                            o = v;
                        }
                    }
                    break;
                default:
                    // Any other type is parsed by name as an enum when its base type is
                    // System.Enum, or rejected with false.
                    if (type.BaseType.Name == "Enum")
                        o = Enum.Parse(type, text);
                    else
                    {
                        o = null;
                        return false;
                    }
                    break;
            }
            return true;
        }

        /// <summary>
        /// Returns the single child named childname, or null when none exists; a second match
        /// throws.
        /// </summary>
        private XmlNode GetXmlChildNode(XmlNode element, string childname, Type type)
        {
            XmlNode elementFound = null;
            foreach (XmlNode child in element.ChildNodes)
            {
                if (child.Name == childname)
                {
                    if (elementFound != null)
                        throw new Exception("More than one XmlNode correspondent to field '" + childname + "' of '" + type +  "'!");
                    elementFound = child;
                }
            }
            return elementFound;
        }


        /// <summary>
        /// Creates and fills a value of the expected type from element. Arrays come back as null,
        /// List&lt;T&gt; is rebuilt from MemberCollection, and anything else is created from
        /// __Class__ and filled by the other overload.
        /// </summary>
        public object FromXmlElement(Type type, XmlNode element)
        {
            if ( type.IsSubclassOf(typeof(Array)) )
                return null;

            switch (type.Name)
            {
                case "List`1":
                    {
                        string aname = element.Attributes["__Assembly__"].Value;
                        Assembly assembly = type.Assembly;
                        string cname = element.Attributes["__Class__"].Value;
                           // The element type's assembly inside the stored class name is adjusted
                           // for a registered element type, and the result must equal the expected
                           // list type's full name.
                           cname = SwapListAssembly(cname);
                        if (cname != type.FullName)
                            throw new InvalidOperationException("Class '" + cname + "' is not a '" + type.FullName + "'!");
                        // The list is created from the expected type's assembly, where List<T>
                        // lives, not from the stored __Assembly__.
                        object obj = assembly.CreateInstance(cname);
                        if (obj == null)
                            throw new Exception("Can not create object '" + cname + "' from assembly'" + aname + "'");

                        IList list = (IList)obj;
                        XmlNode csElement = GetXmlChildNode(element, "MemberCollection", null);
                        foreach (XmlNode child in csElement.ChildNodes)
                        {
                            string className = child.Attributes["__Class__"].Value;
                            // String items come straight from inner text; other items are created
                            // with T as the expected type.
                            if (className == "System.String")
                                list.Add(child.InnerText);
                            else
                            {
                                object item = CreateObjectFromXmlElement(child, type.GetGenericArguments()[0]);
                                object itemValue;
                                if (item is string)
                                    item = child.InnerText;
                                else if (child.FirstChild is XmlText && GetValue(item.GetType(), child.InnerText, out itemValue))
                                    item = itemValue;
                                else
                                    FromXmlElement(item, child);

                                list.Add(item);
                            }
                        }
                        return obj;
                    }
            }


            object obj1 = CreateObjectFromXmlElement(element, type);

            FromXmlElement(obj1, element);

            return obj1;
        }


        /// <summary>
        /// Takes the part between [[ and ]] as shown above, whose first comma-separated piece is
        /// the element class name. If that class is registered, the text after the first comma is
        /// taken as the element's assembly and, when it differs from the registered type's
        /// Assembly.FullName, is replaced by it throughout the name; otherwise the name is returned
        /// as it was.
        /// </summary>
        public string SwapListAssembly(string listclassname)
        {
            // System.Collections.Generic.List`1[[Some.Namespace.Item, ItemAssembly, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null]]
            // the elemAssembly is like "ItemAssembly, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null"
            string astStr = listclassname.Substring(listclassname.IndexOf("[["));
            astStr = astStr.Substring(2, astStr.Length - 4);
            string[] classAndElemAssembly = astStr.Split(',');  // element type may be like A.B.C.D
            Type type;
            if (ClassRegistries.TryGetValue(classAndElemAssembly[0], out type))
            {
                string elemAssembly = astStr.Substring(astStr.IndexOf(',') + 1);
                if (elemAssembly != type.Assembly.FullName)
                {
                    string newListClassName = listclassname.Replace(elemAssembly, type.Assembly.FullName);
                    return newListClassName;
                }
            }
            return listclassname;
        }

        /// <summary>
        /// Creates a registered class, or else a class of the expected type's assembly that is a kind
        /// of it; the document names no assembly to load.
        /// </summary>
        private object CreateObjectFromXmlElement(XmlNode element, Type expected)
        {
            string cname = element.Attributes["__Class__"].Value;
            XmlAttribute aCSname = element.Attributes["__Assembly__"];
            // An element without __Assembly__ yields null rather than an object.
            if (aCSname == null) return null;
            string aname = aCSname.Value;

            Type t; 
            Assembly assembly = null;

            // A registered class wins; otherwise the class must be found in expected's assembly
            // and be assignable to expected. With expected null and no registration, t stays null
            // and the check throws before expected is touched.
            if (ClassRegistries.TryGetValue(cname, out t))
            {
                assembly = t.Assembly;
            }
            else
            {
                if (expected != null)
                    t = expected.Assembly.GetType(cname);
                if (t == null || !expected.IsAssignableFrom(t))
                    throw new InvalidOperationException("Class '" + cname + "' from assembly '" + aCSname.Value + "' is not registered!");
                assembly = t.Assembly;
            }

            object obj = null;
            try
            {
                // CreateInstance needs a public parameterless constructor; without one the
                // MissingMethodException is rethrown naming the class and the stored assembly.
                obj = assembly.CreateInstance(cname);
                if (obj == null)
                    throw new InvalidOperationException(
                          "Can not create object of class '" + cname + "' from assembly'" + assembly + "'!\r\n");
                return obj;
            }
            catch (MissingMethodException e)
            {
                throw new InvalidOperationException(
                          "Can not create object of class '" + cname + "' from assembly'" + aname + "'!\r\n" + e.StackTrace.ToString());
            }

        }

        /// <summary>
        /// Parses "{X=1,Y=2,Width=3,Height=4}" into left 1, top 2, width 3, height 4; fewer than
        /// four comma-separated parts throw IndexOutOfRangeException.
        /// </summary>
        public static System.Drawing.Rectangle StringToRectangle(string rs)
        {
            string str = rs.Substring(1, rs.Length - 2);
            string[] v = str.Split(',');
            int left = Convert.ToInt32(v[0].Split('=')[1]);
            int top = Convert.ToInt32(v[1].Split('=')[1]);
            int width = Convert.ToInt32(v[2].Split('=')[1]);
            int height = Convert.ToInt32(v[3].Split('=')[1]);

            return new Rectangle(left, top, width, height);

        }

        /// <summary>
        /// Each static helper uses a new instance, so no classes are registered and no state is
        /// shared between calls.
        /// </summary>
        public static string ObjectToXml(object o)
        {
            XMLSerial sl = new XMLSerial();
            return sl.ToXML(o);
        }
        public static object ObjectFromXml(string xml) 
        {
            XMLSerial sl = new XMLSerial();
            return sl.FromXML(xml);
        }



    }

}
