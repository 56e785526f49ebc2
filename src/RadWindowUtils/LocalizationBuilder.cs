/*
 * Reads the localization XML of one language from the given folder and returns a script that
 * declares one JavaScript object of its strings. The constructor only stores its two arguments,
 * and each ToString call maps the path through the current HTTP request and reads the file again.
 */
using System;
using System.Text;
using System.Web;
using System.Xml;

namespace Telerik.RadWindowUtils
{
    /// <summary>
    /// Builds the script that declares the strings of dir/Localization/language.xml as an object,
    /// e.g. "var RadWindowLocalization_en_US = {Close:"Close",};".
    /// </summary>
    public class LocalizationBuilder
    {
        private string _language;
        private string _dir;

        public LocalizationBuilder(string language, string dir)
        {
            _language = language;
            _dir = dir;
        }

        public override string ToString()
        {
            XmlDocument document = new XmlDocument();
            document.Load(HttpContext.Current.Request.MapPath(Utility.VerifyTrailingSlash(_dir) + "Localization/" + _language + ".xml"));
            // A hyphen cannot stand in a JavaScript identifier, so the language 'en-US' gives the
            // variable RadWindowLocalization_en_US.
            StringBuilder script = new StringBuilder("var RadWindowLocalization_" + _language.Replace("-", "_") + " = {");
            foreach (XmlNode node in document.DocumentElement.ChildNodes)
            {
                // Only element children count. Each name becomes a member, and its text, escaped
                // for a JavaScript string, becomes the value.
                if (node is XmlElement)
                    script.AppendFormat("{0}:\"{1}\",", node.Name, HttpUtility.JavaScriptStringEncode(node.InnerText));
            }

            script.Append("};\r\n");
            return script.ToString();
        }
    }
}
