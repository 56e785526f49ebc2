/*
 * Helpers that read query-string values, add trailing slashes and turn app-relative "~/" paths
 * into server-rooted ones, plus a builder that walks a virtual folder tree and lists its .js files
 * as virtual paths. IncludeScriptsBuilder maps each virtual folder to disk with the server's
 * MapPath and reads the sorted file and subfolder names there. It rebuilds each virtual path by
 * swapping the physical folder prefix back for the virtual one. Its fields are set at construction
 * and only read during the walk, and GetJavaScriptFiles starts it. The message texts that
 * WindowCollection throws with sit in the constants class at the end.
 */
using System;
using System.Collections;
using System.IO;
using System.Web;

namespace Telerik.RadWindowUtils
{
    internal class Utility
    {
        /// <summary>
        /// Same lookup with a null fallback, so a missing or empty parameter yields null.
        /// </summary>
        public static string GetObjectFromQueryString(HttpRequest Request, string objectName)
        {
            return GetObjectFromQueryString(Request, objectName, null);
        }

        public static string GetObjectFromQueryString(HttpRequest Request, string objectName, string DefaultValue)
        {
            // An absent parameter and one present but empty are treated alike, so "?id=" returns
            // DefaultValue rather than an empty string.
            if (Request.QueryString[objectName] == null || Request.QueryString[objectName] == string.Empty)
                return DefaultValue;
            return Request.QueryString[objectName];
        }

        /// <summary>
        /// Appends one "/" only when it is missing, so "a" and "a/" both give "a/". A trailing
        /// backslash does not count, so "a\" gives "a\/".
        /// </summary>
        public static string VerifyTrailingSlash(string Path)
        {
            if (!Path.EndsWith("/"))
                Path += "/";
            return Path;
        }

        /// <summary>
        /// With a current request, "~/x" is rebased on the application root: ApplicationPath "/app"
        /// turns "~/Scripts/a.js" into "/app/Scripts/a.js", and root "/" gives "/Scripts/a.js".
        /// Other paths, and calls made outside a request, come back unchanged.
        /// </summary>
        internal static string FixPath(string path)
        {
            if (HttpContext.Current != null && HttpContext.Current.Request != null && path.StartsWith("~/"))
                path = VerifyTrailingSlash(HttpContext.Current.Request.ApplicationPath) + path.Substring(2);
            return path;
        }
    }

    public class IncludeScriptsBuilder
    {
        private string _dir;
        private HttpServerUtility _server;
        /// <summary>
        /// Entries are compared with each folder after its trailing slash is dropped, so an entry
        /// ending in a slash never matches.
        /// </summary>
        private string[] _excludePaths = new string[0];
        private bool _recursive = true;
        private bool _excludeRootPath = true;
        /// <summary>
        /// Prefix cut from results when _excludeRootPath is set. It stays empty when dir is null or
        /// empty, and then nothing is cut, because every string starts with "" and Substring(0)
        /// leaves it whole.
        /// </summary>
        private string _rootPath = "";

        public IncludeScriptsBuilder(HttpServerUtility server, string dir, string[] excludePaths, bool recursive, bool excludeRootPath)
        {
            _dir = dir;
            _server = server;
            _excludePaths = excludePaths;
            _recursive = recursive;
            _excludeRootPath = excludeRootPath;
            _rootPath = (dir != "" && dir != null) ? dir : "";
        }

        /// <summary>
        /// Collects depth-first: a folder's files in sorted order come first, then each subfolder
        /// in sorted order with everything under it.
        /// </summary>
        public ArrayList GetJavaScriptFiles()
        {
            ArrayList scripts = new ArrayList();
            GetJavaScriptFilesRecursive(_dir, scripts);
            return scripts;
        }

        private void GetJavaScriptFilesRecursive(string dir, ArrayList alScripts)
        {
            // The slash is dropped so that Path.GetFileName returns the folder's own name and the
            // exclusion test sees a single form.
            if (dir.EndsWith("/") || dir.EndsWith("\\"))
                dir = dir.Substring(0, dir.Length - 1);

            // A folder whose name begins with "_" is skipped together with everything under it,
            // and this includes the starting folder.
            if (Path.GetFileName(dir).StartsWith("_"))
                return;

            if (_excludePaths != null && _excludePaths.Length > 0)
            {
                foreach (string excludePath in _excludePaths)
                {
                    // Exact, case-sensitive match on the whole virtual path.
                    if (dir.Equals(excludePath))
                        return;
                }
            }

            string dirPath = _server.MapPath(dir);
            // A virtual folder that has no directory on disk adds nothing instead of throwing.
            if (!Directory.Exists(dirPath))
                return;

            string[] files = Directory.GetFiles(dirPath, "*.js");
            // Sorted so the result order does not depend on the order in which the file system
            // returns entries.
            Array.Sort<string>(files);
            foreach (string file in files)
            {
                string scriptPath = FixPath(file, dir, dirPath);
                // Example: dir "~/Scripts" with excludeRootPath set gives "/a.js" for a.js,
                // because FixPath built "~/Scripts/a.js" and the "~/Scripts" prefix is cut.
                if (_excludeRootPath && scriptPath.StartsWith(_rootPath))
                    scriptPath = scriptPath.Substring(_rootPath.Length);
                alScripts.Add(scriptPath);
            }

            string[] subDirectories = Directory.GetDirectories(dirPath);
            Array.Sort<string>(subDirectories);
            // _recursive is part of the loop test, so when it is false no subfolder is visited but
            // this folder's own files are kept.
            for (int i = 0; i < subDirectories.Length && _recursive; i++)
            {
                GetJavaScriptFilesRecursive(FixPath(subDirectories[i], dir, dirPath), alScripts);
            }
        }

        /// <summary>
        /// Turns a physical path found directly under dirPath back into a virtual one by cutting
        /// dirPath and its separator and appending the remaining name to dir. Example: dir
        /// "~/Scripts", dirPath "C:\site\Scripts" and path "C:\site\Scripts\a.js" give
        /// "~/Scripts/a.js".
        /// </summary>
        private string FixPath(string path, string dir, string dirPath)
        {
            return Utility.VerifyTrailingSlash(dir) + path.Substring(dirPath.Length + 1);
        }
    }

    internal class ExceptionString
    {
        public const string FormatExceptionMessage = "The type @1 could not be converted to type @2";
        public const string IndexOutOfRangeMessage = "Argument cannot be negative.";
        public const string InvalidRangeMessage = "Arguments denote invalid range of elements.";
        public const string NullObjectMessage = "Null object reference";
        public const string NoValidScrollImages = "RadWindow error: You have selected to use Scrollable windows, but have not provided the needed scroll images attributes. Please, setup ScrollUpImage, ScrollDownImage, ScrollUpDisabledImage, ScrollDownDisabledImage to the path of the scrolling images.";
        public const string MissingRadControlsDir = "RadWindow error: You need to copy the RadControls folder to the root of your web application. RadWindow requires the client-script file @1 located in @2 ( where ' ~/ ' is the root of your Web application)";
        public const string LicenseNonFatalErrorMessage = "<table><tr><td style=\"font:normal 8pt MS Sans Serif\">Copyright &copy; Telerik 2005. To remove this message, please, obtain a <a href=\"http://www.telerik.example/clientnet\">30-day trial key.</a></td></tr></table>";
        public const string LicenseNonValidLicenseMessage = "<span style=\"font:normal 8pt MS Sans Serif\">RadWindow error: You have not provided valid license key or company, or you are trying to access the control by domain name, IP, or server name. Please, use http://localhost instead or obtain a <a href=\"http://www.telerik.example/clientnet\">30-day trial key</a>.</span>";
        public const string LicenseExpiredLicenseMessage = "<span style=\"font:normal 8pt MS Sans Serif\">RadWindow error: Your trial key has expired. To extend your key contact <a href=\"mailto:sales@welmerel.example\">sales@welmerel.example</a>.</span>";
        public const string RadMenuIsEmptyMessage = "<table><tr><td style=\"color:white;background-color:black;font-family:Tahoma; font-size:11px; font-weight: bold;\">RadWindow is empty. Please, specify correct XML data file in the ContentFile property, populate the window at run-time or define window structure inline.</td></tr></table>";
        public const string InvalidID = "The instance of the @0 class is not allowed to have null value or empty string as an ID.";
        public const string CollectionIndexTypeException = "You may use only a RadWindow object, string or an integer as index in the WindowCollection.";
    }
}
