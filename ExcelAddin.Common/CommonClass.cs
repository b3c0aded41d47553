/*
 * Stores a proxy server, port, user name and password in an XML settings file under the user's
 * application-data folder. Callers set the four values and then call proxyinsert. It builds the
 * path, gives an empty file an Excel root, and writes each value into a named child of that root.
 * Afterwards path holds the file used, so callers can find it.
 */
using System;
using System.Xml;
using System.IO;
using System.Text;

namespace ExcelAddin.Common
{
    public class CommonClass
    {
        #region Variables

        /// <summary>
        /// Null until proxyinsert runs, then the settings file it wrote.
        /// </summary>
        public string path
        {
            get;
            set;
        }       
        /// <summary>
        /// Read by proxyinsert through the private UserName and Password properties; an empty value
        /// is saved as an empty element.
        /// </summary>
        public string username="";
        public string password="";
        public string proxyserver = "";
        public string proxyport = "";

        public string Proxyserver
        {
            get
            {
                return proxyserver;
            }
            set
            {
                proxyserver = value;
            }
        }

        public string Proxyport
        {
            get
            {
                return proxyport;
            }
            set
            {
                proxyport = value;
            }
        }
        #endregion




        #region user setting values

        private string UserName
        {
            get { return username; }
            set { username = value; }
        }
        private string Password
        {
            get { return password; }
            set { password = value; }
        }
        

        #endregion
        
        #region insert proxyvalue
        public void proxyinsert()
        {
            path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + "Excel_Application" + "\\" + "proxysetting.xml";

            try
            {
                Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + "Excel_Application");
                // OpenOrCreate keeps an existing file intact; a length of zero means it was just
                // created or left empty, and only then is a skeleton document written.
                FileStream fs = new FileStream(path, FileMode.OpenOrCreate);
                if (fs.Length == 0)
                {
                    XmlTextWriter xmlwriter = new XmlTextWriter(fs, Encoding.UTF8);
                    xmlwriter.Formatting = Formatting.Indented;



                    xmlwriter.WriteProcessingInstruction("xml", "version='1.0' encoding='UTF-8'");
                    xmlwriter.WriteStartElement("Excel");
                    // Placeholders are written only when all four values are non-empty; otherwise
                    // the root stays empty and the loop below appends the missing children, so all
                    // four elements exist either way.
                    if (Proxyserver != "" && Proxyport != "" && UserName != "" && Password != "")
                    {
                        xmlwriter.WriteElementString("ProxyServer", " ");
                        xmlwriter.WriteElementString("ProxyPort", " ");
                        xmlwriter.WriteElementString("ProxyUsername", " ");
                        xmlwriter.WriteElementString("ProxyPassword", " ");
                    }
                    // Closing the writer ends the Excel element and closes the stream, which must
                    // be released before Load reopens the file by path.
                    xmlwriter.Close();  //end of file
                    fs.Close();


                    //Insert value to node using xmlnode
                    XmlDocument xmlfile = new XmlDocument();
                    xmlfile.Load(path);
                    XmlNodeList nodelist = xmlfile.SelectNodes("Excel");  //will read all Excel nodes and store them in nodelist

                    // Each child is found by name or appended, then its text is replaced; break
                    // stops after the single root.
                    foreach (XmlNode xmlnode in nodelist)                
                       {
                        (xmlnode.SelectSingleNode("ProxyServer") ?? xmlnode.AppendChild(xmlfile.CreateElement("ProxyServer"))).InnerText = Proxyserver;
                        (xmlnode.SelectSingleNode("ProxyPort") ?? xmlnode.AppendChild(xmlfile.CreateElement("ProxyPort"))).InnerText = Proxyport;
                        (xmlnode.SelectSingleNode("ProxyUsername") ?? xmlnode.AppendChild(xmlfile.CreateElement("ProxyUsername"))).InnerText = UserName;
                        (xmlnode.SelectSingleNode("ProxyPassword") ?? xmlnode.AppendChild(xmlfile.CreateElement("ProxyPassword"))).InnerText = Password;
                        break;
                    }
                    xmlfile.Save(path);
                }
                else
                {
                    // An existing file is reloaded as XML; if it is not well-formed, Load throws
                    // XmlException.
                    fs.Close();

                    //Insert value to node using xmlnode
                    XmlDocument xmlfile = new XmlDocument();
                    xmlfile.Load(path);
                    // A root not named Excel yields an empty list, so the file is saved back with
                    // no proxy values added.
                    XmlNodeList nodelist = xmlfile.SelectNodes("Excel");  //will read all Excel nodes and store them in nodelist

                    // A bare <Excel /> gains all four children, while existing ones keep their
                    // place and get new text; a second call with port 3128 replaces 8080 in
                    // ProxyPort.
                    foreach (XmlNode xmlnode in nodelist)
                    {
                        (xmlnode.SelectSingleNode("ProxyServer") ?? xmlnode.AppendChild(xmlfile.CreateElement("ProxyServer"))).InnerText = Proxyserver;
                        (xmlnode.SelectSingleNode("ProxyPort") ?? xmlnode.AppendChild(xmlfile.CreateElement("ProxyPort"))).InnerText = Proxyport;
                        (xmlnode.SelectSingleNode("ProxyUsername") ?? xmlnode.AppendChild(xmlfile.CreateElement("ProxyUsername"))).InnerText = UserName;
                        (xmlnode.SelectSingleNode("ProxyPassword") ?? xmlnode.AppendChild(xmlfile.CreateElement("ProxyPassword"))).InnerText = Password;
                        break;
                    }
                    xmlfile.Save(path);
                }
            }
            catch
            {
                // Rethrowing keeps the original stack trace, so I/O and XML errors reach the
                // caller.
                throw;
            }

        }

        #endregion
    }
}
