/*
 * Keeps the SQL Server connection settings of one application, read from and written to the
 * registry through EOSConfiguration under the name in appname. The registry holds the server,
 * database, user and password strings encrypted with Crypt, while the fields hold them decrypted;
 * the authentication flag is stored as an integer. Property getters load a value on first use and
 * setters write through at once, whereas Refresh reloads all values together. The connection
 * string is built from the raw fields, so they must be loaded, as the ConnectionString getter does
 * by calling Refresh first, before RefreshConnectionString runs.
 */
using System;
using System.Runtime.Remoting;
using System.Windows.Forms;

using Microsoft.Win32;
using System.Data.SqlClient;
using EOSConfiguration = Semantics.Base.Config.EOSConfiguration;

namespace Telvenex.Mind.Config
{
    public class SQLConfig
    {
        public string appname;
        public string server;
        public string database;
        public string user;
        public string password;
        /// <summary>
        /// Boxed bool cache for IntegratedAuthentication, where null means not yet read from the
        /// registry; this is why the field is an object and not a bool.
        /// </summary>
        public object integratedAuthentication=null;
        /// <summary>
        /// Built by the ConnectionString getter or by RefreshConnectionString and not cleared by
        /// Refresh, so after settings change RefreshConnectionString has to be called again.
        /// </summary>
        public string m_ConnectionString;
        /// <summary>
        /// -1 leaves Connect Timeout out of the connection string; any other value is appended,
        /// e.g. 30 adds ";Connect Timeout=30".
        /// </summary>
        public int Timeout = -1;
        public bool IntegratedAuthentication
        {
            get
            {
                if (integratedAuthentication == null)
                {
                    // ParamI1 must hold an int: 1 means integrated authentication and any other
                    // number means SQL login; a missing value throws InvalidDBConfigException.
                    object t = EOSConfiguration.GetRegistryValue(appname, "ParamI1");
                    if (t == null)
                        throw new InvalidDBConfigException("未配置数据库认证方式");
                    integratedAuthentication = ((int)t == 1 ? true : false);
                }
                return (bool)integratedAuthentication;
            }
            set
            {
                integratedAuthentication = value;
                // Stored as 1 or 0 so that a later read through this getter or Refresh yields the
                // same flag.
                EOSConfiguration.SetRegistryValue(appname, "ParamI1", value ? 1 : 0);
            }
        }
        public string Server
        {
            get
            {
                // When nothing is cached, the registry value is loaded, falling back to the
                // encrypted default; the result is decrypted here as Refresh does.
                if (server == null)
                {
                    EOSConfiguration.RefreshConfigString(appname, "ParamS1", ref server, Crypt.Encrypt("localhost"));
                    server = Crypt.Decrypto(server);
                }
                return server;
            }
            set
            {
                server = value;
                // The field keeps plain text while the registry receives the encrypted form, which
                // is what the getter decrypts on its next load.
                EOSConfiguration.SetRegistryValue(appname, "ParamS1", Crypt.Encrypt(value));
            }
        }
        public string Database
        {
            get
            {
                if (database == null)
                {
                    EOSConfiguration.RefreshConfigString(appname, "ParamS2", ref database, Crypt.Encrypt("Mind"));
                    database = Crypt.Decrypto(database);
                }
                return database;
            }
            set
            {
                database = value;
                EOSConfiguration.SetRegistryValue(appname, "ParamS2", Crypt.Encrypt(value));
            }
        }
        public string User
        {
            get
            {
                if (user == null)
                {
                    EOSConfiguration.RefreshConfigString(appname, "ParamS3", ref user, Crypt.Encrypt("iEngineer"));
                    user = Crypt.Decrypto(user);
                }
                return user;
            }
            set
            {
                user = value;
                EOSConfiguration.SetRegistryValue(appname, "ParamS3", Crypt.Encrypt(value));
            }
        }
        public string Password
        {
            get
            {
                if (password == null)
                {
                    // Unlike the other strings, the password falls back to an encrypted empty
                    // string.
                    EOSConfiguration.RefreshConfigString(appname, "ParamS4", ref password, Crypt.Encrypt(""));
                    password = Crypt.Decrypto(password);
                }
                return password;
            }
            set
            {
                password = value;
                EOSConfiguration.SetRegistryValue(appname, "ParamS4", Crypt.Encrypt(value));
            }
        }
        public SQLConfig()
        {
        }
        /// <summary>
        /// Copies the application name and the connection fields, so later property reads on the
        /// copy go to the registry of the same application.
        /// </summary>
        public SQLConfig(SQLConfig src)
        {
            // Reading src.Server and src.IntegratedAuthentication through the properties may load
            // them from src's registry first; the boxed flag copied here also serves as this
            // copy's cache, so the check below makes no registry read.
            this.appname = src.appname;
            this.server = src.Server;
            this.database = src.database;
            this.integratedAuthentication = src.IntegratedAuthentication;
            if (!IntegratedAuthentication)
            {
                // User and password are copied only for SQL login; under integrated authentication
                // they stay null on the copy.
                this.user = src.User;
                this.password = src.password;
            }
        }
        public SQLConfig(string app)
        {
            this.appname = app;
            try
            {
                // Loads everything at construction, so an application without ParamI1 in the
                // registry fails here with InvalidDBConfigException.
                this.Refresh();
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        public void Refresh()
        {
            object t = EOSConfiguration.GetRegistryValue(appname, "ParamI1");
            if (t == null)
                throw new InvalidDBConfigException("未配置数据库认证方式");
            integratedAuthentication = ((int)t == 1 ? true : false);
            // No default is passed here, unlike the property getters; the strings read are
            // decrypted in the block below.
            EOSConfiguration.RefreshConfigString(appname, "ParamS1", ref server, null);
            EOSConfiguration.RefreshConfigString(appname, "ParamS2", ref database, null);
            
            try
            {
                server = Crypt.Decrypto(server);
                database = Crypt.Decrypto(database);
                // User and password are read only for SQL login, so with integrated authentication
                // the fields keep what they held before.
                if (!IntegratedAuthentication)
                {
                    EOSConfiguration.RefreshConfigString(appname, "ParamS3", ref user, null);
                    EOSConfiguration.RefreshConfigString(appname, "ParamS4", ref password, null);
                    user = Crypt.Decrypto(user);
                    password = Crypt.Decrypto(password);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        public class InvalidDBConfigException : Exception
        {
            public InvalidDBConfigException(string message)
                : base(message)
            {
            }
        }
        public string ConnectionString
        {
            get
            {
                // A null string triggers a full Refresh before building, so the first read goes to
                // the registry; a string assigned through the setter is returned as given.
                if (m_ConnectionString == null)
                {
                    Refresh();
                    RefreshConnectionString();
                }
                return m_ConnectionString;
            }
            set
            {
                m_ConnectionString = value;
            }
        }
        public void RefreshConnectionString()
        {
            // Only the flag is read through its property here; server, database, user and password
            // come from the fields, e.g. integrated authentication gives "Data Source=S;Initial
            // Catalog=D;Integrated Security=True".
            if (IntegratedAuthentication)
            {
                m_ConnectionString = "Data Source=" + server + ";Initial Catalog=" + database + ";Integrated Security=True";
            }
            else
            {
                // SQL-login form, e.g. server=S;User ID=U;Password=P;database=D.
                m_ConnectionString = "server=" + server + ";User ID=" + user + ";Password=" + password + ";";
                m_ConnectionString += "database=" + database;
            }
            if (this.Timeout != -1)
            {
                m_ConnectionString += ";Connect Timeout=" + this.Timeout;
            }
        }
    }
}
