/*
 * Serializes objects to XML and back by reflection, and lets callers get and set public properties
 * by name. Writing starts at ToXml, which builds one root element through ToXmlElement and
 * ToXmlAttributes. Writable properties become XML attributes, with nested AttributesBase values as
 * child elements, and public fields become "Field" children under a "Fields" element, built by the
 * type-driven ToXmlElement overload. Reading mirrors this: FromXml fills the current instance,
 * while LoadFromXml first creates the instance named by the root's Assembly and Class attributes
 * after ResolveXmlClass checks it. FromXmlAttributes then restores fields before properties, and a
 * depth counter passed through every recursive call is checked against MaxDepth.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Reflection;
using System.Drawing;

namespace Semantics.Serialization
{
	/// <summary>
	/// Base for objects that round-trip through XML. Subclasses need a public parameterless
	/// constructor, because reading creates instances with Assembly.CreateInstance.
	/// </summary>
	[Serializable]
    public class AttributesBase
    {
		public AttributesBase()
		{ }

        /// <summary>
        /// Flag attribute. FromXmlAttributes looks it up on properties whose type is
        /// AttributesBase.
        /// </summary>
        public class IsSelfXmlize : System.Attribute
        {
			public bool isSelfXmlize;
			public IsSelfXmlize(bool self)
			{
				isSelfXmlize = self;
			}
		}

		/// <summary>
		/// Marker attribute. Properties and fields carrying it are left out when writing, and
		/// fields carrying it are also skipped by FromXmlAttributes when reading.
		/// </summary>
		public class NonXmlize : System.Attribute
		{
			public NonXmlize()
			{ }
		}

		/// <summary>
		/// Public field, so ToXmlAttributes writes it as a Field element whenever it is not null.
		/// </summary>
		public string AttributesName;

        /// MaxDepth will insure to cause exception while infinit recursion
        const int MaxDepth = 20;
        /// <summary>
        /// True only while FromXml is running FromXmlAttributes on this instance, so subclass code
        /// can tell a load apart from other changes.
        /// </summary>
        protected bool InProgram = false;

        /// <summary>
        /// Name/value store kept sorted by name. AddParameter throws on a name already present,
        /// while SetParamter adds or replaces. The store is a private field, so the public-field
        /// pass of ToXmlAttributes does not write it.
        /// </summary>
        public class ParameterList : AttributesBase
        {
            public void AddParameter(string name, object value)
            {
                Paramters.Add(name, value);
            }
            public void SetParamter(string name, object value)
            {
                Paramters[name] = value;
            }
            public IEnumerator<KeyValuePair<string,object>> GetEnumerator()
            {
                return Paramters.GetEnumerator();
            }
            /// <summary>
            /// Builds a Parameter element with Name, Type and Value attributes. value must be
            /// non-null because GetType is called on it, and its type must be one MakeObjectText
            /// accepts, otherwise it throws.
            /// </summary>
            private XmlElement MakeParameterElement(XmlDocument xmldoc, string name, object value)
            {
                XmlElement element = xmldoc.CreateElement("Parameter");
                element.Attributes.Append(xmldoc.CreateAttribute("Name")).Value = name;
                element.Attributes.Append(xmldoc.CreateAttribute("Type")).Value = value.GetType().Name;
                element.Attributes.Append(xmldoc.CreateAttribute("Value")).Value = MakeObjectText(value);

                return element;

            }
            /// <summary>
            /// SortedList keeps entries ordered by key, so GetEnumerator yields parameters in name
            /// order.
            /// </summary>
            SortedList<string, object> Paramters = new SortedList<string, object>();
        }

        /////////////////////////////////////////////////////////////////////////
        /// 
        /// Xml serialization
        ///
        ////////////////////////////////////////////////////////////////////////
        public virtual string ToXml()
        {
            // The runtime type's short name becomes the root element name.
            return ToXml(GetType().Name, 0);
        }
        protected virtual string ToXml(string token)
        {
            return ToXml(token, 0);
        }
        /// <summary>
        /// Builds a fresh document whose single root element comes from ToXmlElement, named after
        /// the runtime type. It then writes that document through an XmlTextWriter into a
        /// StringWriter and returns the text.
        /// </summary>
        protected virtual string ToXml(string token, int depth)
        {
            XmlDocument xmldoc = new XmlDocument();

            XmlElement element = ToXmlElement(xmldoc, GetType().Name, depth + 1);

            xmldoc.AppendChild(element);

            StringWriter sw = new StringWriter();
            XmlTextWriter w = new XmlTextWriter(sw);

            xmldoc.WriteTo(w);

            
            return sw.ToString();
        }
        public void FromXml(string xml)
        {
            // The flag is cleared at the end of this method.
            InProgram = true;

            XmlDocument xmldoc = new XmlDocument();
            // A null resolver stops the parser from fetching external DTDs or entities.
            xmldoc.XmlResolver = null;
            xmldoc.LoadXml(xml);

            // The first child is the root element only when nothing such as a declaration or
            // comment comes before it; text produced by ToXml starts directly with the element.
            XmlNode rootnode = xmldoc.ChildNodes[0];

            // Reads into this instance using its own runtime type. The root's Class attribute is
            // not consulted here.
            FromXmlAttributes(GetType(), rootnode);

            InProgram = false;
        }
        /// <summary>
        /// Creates the object named by the root element and fills it. The XML must come from
        /// ToXmlAttributes, which writes the Assembly and Class attributes read here.
        /// </summary>
        public static AttributesBase LoadFromXml(string xml)
        {
            // try to guess the type
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.XmlResolver = null;
            xmldoc.LoadXml(xml);

            XmlNode rootnode = xmldoc.ChildNodes[0];

            // ToXmlAttributes writes Assembly.ToString(), which is the full display name that
            // Assembly.Load accepts.
            XmlAttribute asmatt = rootnode.Attributes["Assembly"];
            if (asmatt == null)
                throw new Exception("Invalid Xml root node! Has no 'Assembly' attributes!");

            // load assembly
            Assembly asm = Assembly.Load(asmatt.Value);
            // Throws before any instance is created unless the class exists in that assembly and
            // derives from AttributesBase.
            ResolveXmlClass(asm, rootnode.Attributes["Class"].Value, typeof(AttributesBase));

            // create type
            object o = null;
            try
            {
                // CreateInstance needs a public parameterless constructor and throws
                // MissingMethodException without one, which is rewrapped below.
                o = asm.CreateInstance(rootnode.Attributes["Class"].Value);
            }
            catch (MissingMethodException ex)
            {
                throw new InvalidOperationException
                    ("Can not create object of class '" + rootnode.Attributes["Class"].Value
                    + "' from assembly'" + rootnode.Attributes["Assembly"].Value + "'!\r\n" + ex.StackTrace.ToString());
            }

            if (!(o is AttributesBase))
                throw new Exception("Invalid type! not a AttributesBase");

            ((AttributesBase)o).FromXmlAttributes(o.GetType(), rootnode);

            return (AttributesBase)o;
        }

        /// <summary>
        /// Linear search over the public properties by exact name. Throws when there is no match.
        /// </summary>
        private PropertyInfo GetPropertyInfo(string propertyname)
        {
            Type t = GetType();
            System.Reflection.PropertyInfo[] propinfo = t.GetProperties();
            for (int i = 0; i < propinfo.Length; i++)
            {
                if (propinfo[i].Name == propertyname)
                    return propinfo[i];
            }

            throw new Exception("No such property with name'" + propertyname + "'");
        }
        /// <summary>
        /// A null propertyname falls back to the runtime type name. Nested AttributesBase
        /// properties pass their property name, which is how FromXmlAttributes finds the child
        /// element again.
        /// </summary>
        public virtual System.Xml.XmlElement ToXmlElement(System.Xml.XmlDocument xmldoc,
            string propertyname, int depth)
        {
            if (propertyname == null)
                propertyname = this.GetType().Name;

            XmlElement element = xmldoc.CreateElement(propertyname);
            // Each nesting level adds 2 to depth: 1 here from ToXml, 2 in ToXmlAttributes, then 3
            // and 4 for the next level.
            ToXmlAttributes(xmldoc, element, depth + 1);

            return element;
        }
        public void ToXmlAttributes(System.Xml.XmlDocument xmldoc, XmlElement element, int depth)
        {
            // With the depth rising by 2 per level, the root's ToXmlAttributes runs at 2 and level
            // k runs at 2k. Ten levels of AttributesBase properties fit, and the eleventh reaches
            // 22 and throws.
            if (depth > MaxDepth)
                throw new Exception("Overflow!");

            if (this != null)
            {
                // store class name
                XmlAttribute typeatt = element.Attributes.Append(xmldoc.CreateAttribute("AttributesBase"));
                typeatt.Value = "True";

                XmlAttribute asmatt = element.Attributes.Append(xmldoc.CreateAttribute("Assembly"));
                asmatt.Value =  this.GetType().Assembly.ToString();

                typeatt = element.Attributes.Append(xmldoc.CreateAttribute("Class"));
                // Type.ToString() yields the namespace-qualified name, which Assembly.GetType
                // resolves on read.
                typeatt.Value = this.GetType().ToString();
            }

            // enumerate all property

            Type t = GetType();
            System.Reflection.PropertyInfo[] propinfo = t.GetProperties();
            XmlAttribute att = null;
            for (int i = 0; i < propinfo.Length; i++)
            {
                PropertyInfo propInfo = propinfo[i];

                // skip: no setter
                if (!propInfo.CanWrite)
                    continue;

                // skip: no xmlize specified
                object[] objs = propInfo.GetCustomAttributes(typeof(NonXmlize), true);
                if( objs.Length>0 )
                    continue;

                // Null values produce no attribute, so on read such a property keeps whatever the
                // constructor set.
                object o = propInfo.GetValue(this, null);
                if (o == null)
                    continue;

                att = xmldoc.CreateAttribute(propInfo.Name);

                // create attributes
                switch (propInfo.PropertyType.Name)
                {
                    // basic types
                    case "Boolean":
                    case "Int32":
                    case "String":
                    case "Byte":
                    case "Int16":
                    case "Int64":
                    case "UInt16":
                    case "UInt32":
                    case "UInt64":
                    case "Rectangle":
                    case "RectangleF":
                    case "Point":
                    case "Size":
                    case "SizeF":
                    case "Single":
                    case "Decimal":
                    case "Double":
                    case "Guid":
                        // Values use ToString in the current culture and are read back with
                        // Convert in the current culture. Rectangle text such as
                        // "{X=1,Y=2,Width=3,Height=4}" is parsed again by StringToRectangle.
                        att.Value = o.ToString();
                        break;
                    case "DateTime":
                        // Stored as ticks to keep full precision. Reading rebuilds the DateTime
                        // from ticks alone, so its Kind comes back as Unspecified.
                        att.Value = ((DateTime)o).Ticks.ToString();
                        break;
                    case "TimeSpan":
                        att.Value = ((TimeSpan)o).Ticks.ToString();
                        break;
                        // derived types
                    default:
                        // Enums are detected by base type name. ToString gives the member name,
                        // which Enum.Parse reads back.
                        if (propInfo.PropertyType.BaseType != null && propInfo.PropertyType.BaseType.Name == "Enum")
                        {
                            att.Value = o.ToString();
                            break;
                        }
                        // A nested object becomes a child element named after the property, with
                        // its own attributes and Fields.
                        if (o is AttributesBase)
                        {
                            // non-attributes
                            System.Xml.XmlElement e = ((AttributesBase)o).ToXmlElement(
                                xmldoc, propInfo.Name, depth + 1);
                            element.AppendChild(e);
                        }
                        else
                        {
                            att.Value = o.ToString();
                        }
                        break;
                }

                // The attribute is appended in every branch, including the nested-object branch
                // where it stays empty. FromXmlAttributes skips any property without an attribute
                // of its name, so this empty attribute is what makes it go looking for the child
                // element.
                element.Attributes.Append(att);
            }//~for

            // fields
            FieldInfo[] fieldinfo = t.GetFields();
            // Always created, even when no field is written, so every written element has a Fields
            // child.
            XmlElement feligelement = xmldoc.CreateElement("Fields");
            element.AppendChild(feligelement);

            foreach (FieldInfo fi in fieldinfo)
            {
                // skip: NonXmlize
                object[] objs = fi.GetCustomAttributes(typeof(NonXmlize), true);
                
                if (objs.Length > 0)
                    continue;

                object o = (object)fi.GetValue(this);
                
                if (o == null)
                    continue;

                // Dispatch uses the declared field type. FieldName is added afterwards so the
                // reader can match the element to its field.
                XmlElement e = ToXmlElement(xmldoc, "Field", fi.FieldType, o, depth + 1);
                e.Attributes.Append(xmldoc.CreateAttribute("FieldName")).Value = fi.Name;

                feligelement.AppendChild(e);
            }
        }

        /// <summary>
        /// Writes one value as an element carrying the short type name in Type and the value in
        /// FieldValue. Lists, enums, AttributesBase objects and plain objects with public fields
        /// recurse through here, with depth checked against MaxDepth.
        /// </summary>
        public XmlElement ToXmlElement(System.Xml.XmlDocument xmldoc, string name, Type type, object o, int depth )
        {
            if (depth > MaxDepth)
                throw new Exception("Overflow!");

            XmlElement element = xmldoc.CreateElement(name);
            element.Attributes.Append(xmldoc.CreateAttribute("Type")).Value = type.Name;
            
            // FieldValue is appended even when it stays empty, as for lists and objects, because
            // FromXmlElement reads it unconditionally.
            XmlAttribute att = element.Attributes.Append(xmldoc.CreateAttribute("FieldValue"));
				switch (type.Name)
				{
					// simple type
					case "Boolean":
					case "Int32":
					case "String":
					case "Byte":
					case "Int16":
					case "Int64":
					case "UInt16":
					case "UInt32":
					case "UInt64":
					case "Rectangle":
					case "RectangleF":
					case "Point":
					case "PointF":
					case "Size":
					case "SizeF":
					case "Single":
					case "Decimal":
					case "Double":
					case "Guid":
						att.Value = o.ToString();
						break;
					case "DateTime":
						att.Value = ((DateTime)o).Ticks.ToString();
						break;
					case "TimeSpan":
						att.Value = ((TimeSpan)o).Ticks.ToString();
						break;
					// for generic List type
					case "List`1":
					{
						string us = type.FullName.Substring(type.FullName.IndexOf("[["));

						IList list = (IList)o;

						// For a generic List, FullName includes the element type's
						// assembly-qualified name in double brackets, so Assembly.GetType on the
						// list's assembly can rebuild the constructed type.
						element.Attributes.Append(xmldoc.CreateAttribute("Class")).Value = type.FullName;
						element.Attributes.Append(xmldoc.CreateAttribute("Assembly")).Value = type.Assembly.FullName;

						for (int i = 0; i < list.Count; i++)
						{
							object obj = list[i];
							// Null entries are dropped. A list [a, null, b] is written with two
							// members and reads back with a count of 2.
							if (obj == null)
								continue;
				
							// Each member uses its runtime type, so its Type attribute names the
							// actual member type rather than the list's element type.
							XmlElement un = ToXmlElement(xmldoc, "CollectionMember", 
								obj.GetType(), obj, depth + 1);
							element.AppendChild(un);
						}
					}
						break;
						// other
					default:
                        if (type.BaseType != null && type.BaseType.Name == "Enum")
						{
							att.Value = o.ToString();
						}
						else
						{
							// Class and Assembly are first set from the type passed in, which for
							// a field is its declared type. ToXmlAttributes then appends its own
							// Assembly and Class from the runtime type.
							// XmlAttributeCollection.Append replaces a same-named attribute, so
							// the runtime values are the ones kept.
							if (o is AttributesBase)
							{
								XmlAttribute classatt =
									element.Attributes.Append(xmldoc.CreateAttribute("Class"));
								classatt.Value = type.FullName;
                            
								XmlAttribute asmatt =
									element.Attributes.Append(xmldoc.CreateAttribute("Assembly"));
								asmatt.Value = type.Assembly.FullName;
                            
								((AttributesBase)o).ToXmlAttributes(xmldoc, element, depth + 1);
							}
							else
							{
								// store class name
								XmlAttribute classatt =
									element.Attributes.Append(xmldoc.CreateAttribute("Class"));
								classatt.Value = type.FullName;
                            
								XmlAttribute asmatt =
									element.Attributes.Append(xmldoc.CreateAttribute("Assembly"));
								asmatt.Value = type.Assembly.FullName;
                            
								// Objects of other types are written as their public fields under
								// a Fields child. A nested value of the same shape recurses
								// through ToXmlElement, where the depth check applies.
								ObjectToXmlElement(type, o, xmldoc, element, depth+1);
							}
						}
						break;
				}
			return element;
        }
        /// <summary>
        /// Writes each non-null public field without the NonXmlize marker as a Field element keyed
        /// by FieldName, for use by ObjectFromXmlElement.
        /// </summary>
        private void ObjectToXmlElement(Type type, object o, XmlDocument xmldoc, XmlElement element, int depth)
        {
            FieldInfo[] fieldinfo = type.GetFields();
            XmlElement parentelement = xmldoc.CreateElement("Fields");
            element.AppendChild(parentelement);

            foreach (FieldInfo fi in fieldinfo)
            {
                object o2 = (object)fi.GetValue(o);
                if (o2 == null)
                    continue;

                object[] objs = fi.GetCustomAttributes(typeof(NonXmlize), true);
                if (objs != null && objs.Length>0)
                    continue;

                XmlElement e = ToXmlElement(xmldoc, "Field", fi.FieldType, o2, depth + 1);
                e.Attributes.Append(xmldoc.CreateAttribute("FieldName")).Value = fi.Name;
                parentelement.AppendChild(e);
            }
        }
        /// <summary>
        /// The declared type doubles as the expected type, so any Class named in the XML must be
        /// assignable to it.
        /// </summary>
        public object FromXmlElement(Type type, XmlNode element)
        {
            return FromXmlElement(type, element, type);
        }
        /// <summary>
        /// Returns the named type only if the assembly defines it and it is assignable to expected.
        /// A null expected accepts any type found. A List of Int32 passes when expected is IList.
        /// </summary>
        private static Type ResolveXmlClass(Assembly asm, string className, Type expected)
        {
            Type t = asm.GetType(className);
            if (t == null || (expected != null && !expected.IsAssignableFrom(t)))
                throw new InvalidOperationException("Class '" + className + "' from assembly '" + asm.FullName
                    + "' is not assignable to '" + (expected == null ? "object" : expected.FullName) + "'!");
            return t;
        }
        /// <summary>
        /// The switch reads the Type attribute from the XML, not the type parameter. The parameter,
        /// or expected when it is null, is used only for enum detection.
        /// </summary>
        private object FromXmlElement(Type type, XmlNode element, Type expected)
        {
            string s = element.Attributes["FieldValue"].Value;
            XmlAttribute fieldnameatt = element.Attributes["FieldName"];

            switch (element.Attributes["Type"].Value)
            {
                case "Int32":
                    return Convert.ToInt32(s);
                case "Boolean":
                    return Convert.ToBoolean(s);
                case "Byte":
                    return Convert.ToByte(s);
                case "Int16":
                    return Convert.ToInt16(s);
                case "Int64":
                    return Convert.ToInt64(s);
                case "UInt16":
                    return Convert.ToUInt16(s);
                case "UInt32":
                    return Convert.ToUInt32(s);
                case "UInt64":
                    return Convert.ToUInt64(s);
                case "Decimal":
                    return Convert.ToDecimal(s);
                case "Single":
                    return Convert.ToSingle(s);
                case "Double":
                    return Convert.ToDouble(s);
                case "String":
                    return s;
                case "Guid":
                    return new Guid(s);
                case "DateTime":
                    return new DateTime(Convert.ToInt64(s));
                case "TimeSpan":
                    return new TimeSpan(Convert.ToInt64(s));
                case "Rectangle":
                {
                    Rectangle rect = StringToRectangle(s);
                    return rect;
                }
                case "Point":
                {
                    // "{X=3,Y=4}" has its braces stripped to "X=3,Y=4", is split on the comma, and
                    // each part is split on '=' to take 3 and 4.
                    string ts = s.Substring(1, s.Length - 2);
                    string[] listcoord = ts.Split(',');
                    if (listcoord.Length == 2)
                    {
                        int x = Convert.ToInt32(listcoord[0].Split('=')[1]);
                        int y = Convert.ToInt32(listcoord[1].Split('=')[1]);
                        Point p = new Point(x, y);
                        return p;
                    }
                    // When the text does not split into two parts, control leaves the switch and
                    // reaches the return at the end of the method.
                    break;
                }
                case "Size":
                {
                    string ts = s.Substring(1, s.Length - 2);
                    string[] listcoord = ts.Split(',');
                    if (listcoord.Length == 2)
                    {
                        int x = Convert.ToInt32(listcoord[0].Split('=')[1]);
                        int y = Convert.ToInt32(listcoord[1].Split('=')[1]);
                        Size size = new Size(x, y);
                        return size;
                    }
                    // Text that does not split into two parts yields the zero Size.
                    return default(Size);
                }
                case "PointF":
                {
                    // Values are located by name instead of split on commas; see StringToFloats.
                    float[] fv = StringToFloats(s, "X", "Y");
                    return new PointF(fv[0], fv[1]);
                }
                case "SizeF":
                {
                    float[] fv = StringToFloats(s, "Width", "Height");
                    return new SizeF(fv[0], fv[1]);
                }
                case "RectangleF":
                {
                    float[] fv = StringToFloats(s, "X", "Y", "Width", "Height");
                    return new RectangleF(fv[0], fv[1], fv[2], fv[3]);
                }
                case "List`1":
                {
                    Assembly as1 = Assembly.Load(element.Attributes["Assembly"].Value);
                    // The list type must be assignable to the expected type, or to IList when none
                    // is given, before it is instantiated.
                    Type listType = ResolveXmlClass(as1, element.Attributes["Class"].Value, expected ?? typeof(IList));
                    // The generic argument becomes the expected type of each member, which lets
                    // enum members be parsed even though no type is passed for them.
                    Type memberType = listType.IsGenericType ? listType.GetGenericArguments()[0] : null;
                    object o = as1.CreateInstance(element.Attributes["Class"].Value);
                    IList list = (IList)o;
                    foreach (XmlNode node in element.ChildNodes)
                    {
                        if (node.Name == "CollectionMember")
                        {
                            // A null type is passed, so member handling rests on the member's own
                            // Type attribute and on memberType.
                            object  collectionMemebr = FromXmlElement(null, node, memberType);
                            list.Add(collectionMemebr);
                        }
                    }
                    return o;
                }
                default:
                {
                    // List members arrive with a null type, so the expected member type is used to
                    // recognise enums.
                    Type enumType = type ?? expected;
                    if (enumType != null && enumType.BaseType != null && enumType.BaseType.Name == "Enum")
                    {
                        return Enum.Parse(enumType, s);
                    }

                    Assembly asm = Assembly.Load(element.Attributes["Assembly"].Value);
                    // Checks that the Class is assignable to expected before any instance is
                    // created.
                    ResolveXmlClass(asm, element.Attributes["Class"].Value, expected);
                    object o = null;
                    try
                    {
                        o = asm.CreateInstance(element.Attributes["Class"].Value);
                    }
                    catch (MissingMethodException ex)
                    {
                        throw new InvalidOperationException
                            ("Can not create object of class '" + element.Attributes["Class"].Value
                            + "' from assembly'" + element.Attributes["Assembly"].Value + "'!\r\n" + ex.StackTrace.ToString());
                    }

                    // AttributesBase objects read their own fields and attributes; other objects
                    // are filled only from their Fields child.
                    if (o is AttributesBase)
                    {
                        ((AttributesBase)o).FromXmlAttributes(o.GetType(), element);
                    }
                    else
                        ObjectFromXmlElement(o.GetType(), o, element);
                    return o;
                }
            }
            // fail
            return default(Point);
        }
        /// <summary>
        /// Requires a Fields child. Each public field is matched by FieldName, more than one match
        /// throws, and fields with no matching element keep their current value.
        /// </summary>
        private void ObjectFromXmlElement(Type type, object o, XmlNode element)
        {
            FieldInfo[] fieldinfo = type.GetFields();
            XmlNode fieldsnode = GetChildXmlNode(element, "Fields");

            foreach (FieldInfo fi in fieldinfo)
            {
                XmlNode child = null;
                foreach (XmlNode node in fieldsnode.ChildNodes)
                    if (node.Attributes["FieldName"].Value == fi.Name)
                    {
                        if (child != null)
                            throw new Exception("More than one XmlNode correspondent to field '"
                                + fi.Name + "' of '" + type.FullName + "'!");
                        child = node;
                    }

                if (child != null)
                {
                    Object childobj = FromXmlElement(fi.FieldType, child);
                    fi.SetValue(o, childobj);
                }
            }

        }
		/// <summary>
		/// convert simple value to a string
		/// </summary>
        private static string MakeObjectText(Object o)
        {
            // null becomes the text "null". Any type outside the list below throws.
            string value;
            if (o == null)
                value = "null";
            else
            switch (o.GetType().Name)
            {
                case "Boolean":
                case "Int32":
                case "String":
                case "Byte":
                case "Int16":
                case "Int64":
                case "Rectangle":
                case "Point":
                case "Single":
                case "Decimal":
                case "Double":
                case "Guid":
                    value = o.ToString();
                    break;
                case "DateTime":
                    value = ((DateTime)o).Ticks.ToString();
                    break;
                case "TimeSpan":
                    value = ((TimeSpan)o).Ticks.ToString();
                    break;
                default:
                    throw new Exception("Not supported type '" + o.GetType().Name + "'!");
            }
            
            return value;
        }
        /// <summary>
        /// Converts text back into one of the types MakeObjectText writes. A Point whose text does
        /// not split into two parts falls through to the final throw.
        /// </summary>
        private static Object GetObjectValue(string type, string value)
        {
            switch (type)
            {
                case "Int32":
                    return Convert.ToInt32(value);
                case "Boolean":
                    return Convert.ToBoolean(value);
                case "Byte":
                    return Convert.ToByte(value);
                case "Int16":
                    return Convert.ToInt16(value);
                case "Int64":
                    return Convert.ToInt64(value);
                case "Decimal":
                    return Convert.ToDecimal(value);
                case "Single":
                    return Convert.ToSingle(value);
                case "Double":
                    return Convert.ToDouble(value);
                case "String":
                    return value;
                case "Guid":
                    return new Guid(value);
                case "DateTime":
                    return new DateTime(Convert.ToInt64(value));
                case "TimeSpan":
                    return new TimeSpan(Convert.ToInt64(value));
                case "Rectangle":
                {
                    Rectangle rect = StringToRectangle(value);
                    return rect;
                }
                case "Point":
                {
                    string ts = value.Substring(1, value.Length - 2);
                    string[] listcoord = ts.Split(',');
                    if (listcoord.Length == 2)
                    {
                        int x = Convert.ToInt32(listcoord[0].Split('=')[1]);
                        int y = Convert.ToInt32(listcoord[1].Split('=')[1]);
                        Point p = new Point(x, y);
                        return p;
                    }
                    break;
                }
                default:
                    throw new Exception("Not supported type '" + type + "'!");
            }
            throw new Exception("Wrong point text'" + value + "'!");
        }
        /// <summary>
        /// Restores public fields from the Fields child first, then writable properties from
        /// attributes of the same name. Members with no matching XML keep their current values.
        /// Subclasses can override this to add their own reading.
        /// </summary>
        public virtual void FromXmlAttributes(Type type, XmlNode element)
        {
            XmlNode fieldsnode = GetChildXmlNode(element, "Fields");
            if (fieldsnode != null)
            {
                // fields
                FieldInfo[] fieldinfo = type.GetFields();
                foreach (FieldInfo fi in fieldinfo)
                {
                    // skip: NonXmlize
                    object[] objs = fi.GetCustomAttributes(typeof(NonXmlize), true);
                    if (objs != null && objs.Length>0)
                        continue;

                    XmlNode child = null;
                    foreach (XmlNode node in fieldsnode.ChildNodes)
                        if (node.Attributes["FieldName"].Value == fi.Name)
                        {
                            if (child != null)
                                throw new Exception("More than one XmlNode correspondent to field '"
                                    + fi.Name + "' of '" + type.FullName + "'!");
                            child = node;
                        }

                    if (child != null)
                    {
                        Object childobj = FromXmlElement(fi.FieldType, child);
                        fi.SetValue(this, childobj);
                    }
                }
            }

            // normal property
            PropertyInfo[] propinfo = type.GetProperties();
            foreach (PropertyInfo pi in propinfo)
            {
                if (!pi.CanWrite) // skip read-only property
                    continue;

                // A missing attribute leaves the property unchanged; for nested objects the
                // attribute is only a presence marker.
                XmlAttribute att = element.Attributes[pi.Name];
                if (att == null)
                {
                    continue;
                }

                switch (pi.PropertyType.Name)
                {
                    // basic types
                    case "Int32":
                        pi.SetValue(this, Convert.ToInt32(att.Value), null);
                        break;
                    case "Boolean":
                        pi.SetValue(this, Convert.ToBoolean(att.Value), null);
                        break;
                    case "Byte":
                        pi.SetValue(this, Convert.ToByte(att.Value), null);
                        break;
                    case "Int16":
                        pi.SetValue(this, Convert.ToInt16(att.Value), null);
                        break;
                    case "Int64":
                        pi.SetValue(this, Convert.ToInt64(att.Value), null);
                        break;
                    case "Decimal":
                        pi.SetValue(this, Convert.ToDecimal(att.Value), null);
                        break;
                    case "Single":
                        pi.SetValue(this, Convert.ToSingle(att.Value), null);
                        break;
                    case "Double":
                        pi.SetValue(this, Convert.ToDouble(att.Value), null);
                        break;
                    case "String":
                        pi.SetValue(this, att.Value, null);
                        break;
                    case "Guid":
                        pi.SetValue(this, new Guid(att.Value), null);
                        break;
                    case "DateTime":
                        pi.SetValue(this, new DateTime(Convert.ToInt64(att.Value)), null);
                        break;
                    case "TimeSpan":
                        pi.SetValue(this, new TimeSpan(Convert.ToInt64(att.Value)), null);
                        break;
                    case "Rectangle":
                    {
                        Rectangle rect = StringToRectangle(att.Value);
                        pi.SetValue(this, rect, null);
                        break;
                    }
                    case "Point":
                    {
                        // Malformed Point text leaves the property unchanged.
                        string ts = att.Value.Substring(1, att.Value.Length - 2);
                        string[] listcoord = ts.Split(',');
                        if (listcoord.Length == 2)
                        {
                            int x = Convert.ToInt32(listcoord[0].Split('=')[1]);
                            int y = Convert.ToInt32(listcoord[1].Split('=')[1]);
                            Point p = new Point(x, y);
                            pi.SetValue(this, p, null);
                        }
                        break;
                    }
                    case "UInt16":
                        pi.SetValue(this, Convert.ToUInt16(att.Value), null);
                        break;
                    case "UInt32":
                        pi.SetValue(this, Convert.ToUInt32(att.Value), null);
                        break;
                    case "UInt64":
                        pi.SetValue(this, Convert.ToUInt64(att.Value), null);
                        break;
                    case "PointF":
                    {
                        float[] fv = StringToFloats(att.Value, "X", "Y");
                        pi.SetValue(this, new PointF(fv[0], fv[1]), null);
                        break;
                    }
                    case "SizeF":
                    {
                        float[] fv = StringToFloats(att.Value, "Width", "Height");
                        pi.SetValue(this, new SizeF(fv[0], fv[1]), null);
                        break;
                    }
                    case "RectangleF":
                    {
                        float[] fv = StringToFloats(att.Value, "X", "Y", "Width", "Height");
                        pi.SetValue(this, new RectangleF(fv[0], fv[1], fv[2], fv[3]), null);
                        break;
                    }
                    case "Size":
                        break;
                        // derived types
                    default:
                    {
                        if (pi.PropertyType.BaseType != null && pi.PropertyType.BaseType.Name == "Enum")
                        {
                            // A name that Enum.Parse rejects is ignored, and the property keeps
                            // its current value.
                            try
                            {
                                pi.SetValue(this, Enum.Parse(pi.PropertyType, att.Value), null);
                            }
                            catch (System.Exception)
                            {
                            }
                            break;
                        }
                        // Nested objects are read from the child element named after the property.
                        // No child element leaves the property unchanged.
                        if (pi.PropertyType.IsSubclassOf(typeof(AttributesBase))
                            || pi.PropertyType == typeof(AttributesBase))
                        {
                            object[] tt = pi.GetCustomAttributes(typeof(IsSelfXmlize), true);
                            XmlNode child = GetChildXmlNode(element, pi.Name);
                            if (child != null)
                            {
                                // With the marker, the child names its own class, which must be
                                // assignable to the property type. Without it, the declared
                                // property type is created.
                                if (child.Attributes["AttributesBase"] != null)
                                {
                                    // store class name
                                    string att2 = child.Attributes["AttributesBase"].Value;
                                    string ass = child.Attributes["Assembly"].Value;
                                    string cla = child.Attributes["Class"].Value;

                                    Assembly as1 = Assembly.Load(ass);
                                    if (as1 == null)
                                        throw new Exception("Can't load assembly '" + ass + "'!");
                                    ResolveXmlClass(as1, cla, pi.PropertyType);

                                    AttributesBase ab = (AttributesBase)as1.CreateInstance(cla);
                                    ab.FromXmlAttributes(ab.GetType(), child);
                                    pi.SetValue(this, ab, null);
                                }
                                else
                                {
                                    AttributesBase ab = (AttributesBase)pi.PropertyType.Assembly.CreateInstance(pi.PropertyType.FullName);
                                    ab.FromXmlAttributes(ab.GetType(), child);
                                    pi.SetValue(this, ab, null);
                                }
                            }
                        }
                        else
                        {
                            // Property types outside the handled set throw, which ends the whole
                            // read.
                            throw new Exception("Unsupported type '" + pi.PropertyType.Name + "'");
                        }
                        break;
                    }
                }//~switch-pi.propertyType
            }//~for-propinfo
        }
		/// <summary>
		/// to convert '{X=?,Y=?,Width=?,Height=?}' to System.Drawing.Rectangle
		/// </summary>
		/// <param name="rs">the string to be converted</param>
		/// <returns>System.Drawing.Rectangle</returns>
		public static Rectangle StringToRectangle(string rs)
		{
			// "{X=1,Y=2,Width=30,Height=40}" becomes "X=1,Y=2,Width=30,Height=40" and splits into
			// four parts giving 1, 2, 30 and 40. Fewer than four parts throws.
			string ts = rs.Substring(1, rs.Length - 2);
			string[] listcoord = ts.Split(',');
			int x = Convert.ToInt32(listcoord[0].Split('=')[1]);
			int y = Convert.ToInt32(listcoord[1].Split('=')[1]);
			int w = Convert.ToInt32(listcoord[2].Split('=')[1]);
			int h = Convert.ToInt32(listcoord[3].Split('=')[1]);

			Rectangle rect = new Rectangle(x, y, w, h);

			return rect;
		}
        /// <summary>
        /// For "{X=1.5, Y=2}" with names X and Y, X begins at 3 and ends where "Y=" starts at 8,
        /// giving "1.5, ", which is trimmed to "1.5". Y runs from 10 to the closing brace at 11,
        /// giving "2". Values containing commas survive because boundaries come from the names, not
        /// from commas.
        /// </summary>
        private static float[] StringToFloats(string s, params string[] names)
        {
            float[] values = new float[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                int start = s.IndexOf(names[i] + "=") + names[i].Length + 1;
                int end = i + 1 < names.Length ? s.IndexOf(names[i + 1] + "=", start) : s.LastIndexOf('}');
                values[i] = Convert.ToSingle(s.Substring(start, end - start).Trim().TrimEnd(',', ' '));
            }
            return values;
        }
        /// <summary>
        /// Searches only direct children by element name. Returns null when there is none and
        /// throws when there are two or more.
        /// </summary>
        public static XmlNode GetChildXmlNode(XmlNode parent, string childname)
        {
            XmlNode child = null;
            for (int i = 0; i < parent.ChildNodes.Count; i++)
            {
                XmlNode n = parent.ChildNodes[i];
                if (n.Name == childname)
                {
                    if (child != null)
                        throw new Exception("More than one child with name '" + childname + "'!");
                    child = n;
                }
            }

            return child;
        }



        private XmlAttribute CreateAttribute(PropertyInfo property)
        {
            object[] att = property.PropertyType.GetCustomAttributes(true);
            for (int i = 0; i < att.Length; i++)
            {
                object obj = att[i];
            }
            return null;
        }

		/////////////////////////////////////////////////////////////////////////
		/// 
		/// Attributes based programming
		/// 
		/////////////////////////////////////////////////////////////////////////
		public delegate void AttributesChangesEventHandler(AttributesBase sender, string propertyname, object propertyvalue);
		/// <summary>
		/// Backing delegate for the event. The Synchronized add and remove accessors lock on the
		/// instance while changing it.
		/// </summary>
		private AttributesChangesEventHandler v;

		public event AttributesChangesEventHandler AttributesChangesEvent
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				v += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				v -= value;
			}
		}

		/// <summary>
		/// Looks up a public property by exact name and throws ArgumentException when none exists.
		/// </summary>
		public object GetAttribute(string name)
		{
			Type type = GetType();
			PropertyInfo info = type.GetProperty(name);
			if (info == null)
				throw new ArgumentException(type + " has no property with name '" + name + "'!");

			return info.GetValue(this, null);
		}
		public void SetAttribute(string name, object value)
		{
			Type type = GetType();
			PropertyInfo info = type.GetProperty(name);

			if (info == null)
				throw new ArgumentException(type + " has no property with name '" + name + "'!");

			// Raises no event; callers that want subscribers notified call OnPropertyChange
			// themselves.
			info.SetValue(this, value, null);
		}

		public void OnPropertyChange(string propertyname, object propertyvalue)
		{
			// Passes this instance with the name and value to every subscriber. Nothing happens
			// when there are none.
			if (v != null)
				v(this, propertyname, propertyvalue);
		}
    }
}
