/*
 * Finds the service address in the assembly's embedded Configs.xml resource. It scans the XML
 * nodes in order and returns the text of the first ServiceUriString element. If no such element
 * exists, it returns an empty string.
 */
using System;
using System.Windows.Controls;
using System.Xml;

namespace SilverlightProject1
{
    public class Configs
    {
        public string GetServiceUriString()
        {
            try
            {
                using (System.IO.Stream XmlStream = this.GetType().Assembly.GetManifestResourceStream("SilverlightProject1.Configs.xml"))
                {
                    using (XmlReader reader = XmlReader.Create(XmlStream))
                    {
                        while (reader.Read())
                        {
                            if (reader.IsStartElement())
                            {
                                if (reader.LocalName == "ServiceUriString")
                                {
                                    reader.Read();
                                    return reader.Value;
                                }
                            }
                        }
                        // Reached when the whole document holds no ServiceUriString element.
                        return string.Empty;
                    }
                }
            }
            catch (Exception ex)
            {
               throw ex;
            }
        }
    }
}
