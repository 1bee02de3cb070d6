/*
 * Exposes identity details of the running assembly as static read-only properties, each computed
 * afresh on every read with no cached state. The descriptive properties look up one custom
 * attribute on the executing assembly and return an empty string when it is absent. The version
 * properties read either the assembly name or the file's version resource, and the major and minor
 * variants split those version strings on dots. Because nothing is shared or cached, the
 * properties can be read in any order.
 */
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;

namespace DORMEZO.PELROLIA.FENNERIO.SoilDataViewer
{
    /// <summary>
    /// Reads the descriptive attributes and version information of the running assembly.
    /// </summary>
    public static class AssemblyInfoHelper
    {
        public static string Title
        {
            get
            {
                // Starting from an empty string means a missing title attribute yields "" rather
                // than null, and the same pattern repeats in the other attribute-based properties.
                string title = string.Empty;
                Assembly assembly = Assembly.GetExecutingAssembly();
                if ((object)assembly != null)
                {
                    // Passing false skips inherited attributes. Only the first match is used,
                    // since this attribute type allows a single instance per assembly.
                    object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                    if (attributes != null && attributes.Length > 0)
                    {
                        title = ((AssemblyTitleAttribute)attributes[0]).Title;
                    }
                }
                return title;
            }
        }

        public static string Description
        {
            get
            {
                string description = string.Empty;
                Assembly assembly = Assembly.GetExecutingAssembly();
                if ((object)assembly != null)
                {
                    object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
                    if (attributes != null && attributes.Length > 0)
                    {
                        description = ((AssemblyDescriptionAttribute)attributes[0]).Description;
                    }
                }
                return description;
            }
        }

        public static string Company
        {
            get
            {
                string company = string.Empty;
                Assembly assembly = Assembly.GetExecutingAssembly();
                if ((object)assembly != null)
                {
                    object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                    if (attributes != null && attributes.Length > 0)
                    {
                        company = ((AssemblyCompanyAttribute)attributes[0]).Company;
                    }
                }
                return company;
            }
        }

        public static string Product
        {
            get
            {
                string product = string.Empty;
                Assembly assembly = Assembly.GetExecutingAssembly();
                if ((object)assembly != null)
                {
                    object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                    if (attributes != null && attributes.Length > 0)
                    {
                        product = ((AssemblyProductAttribute)attributes[0]).Product;
                    }
                }
                return product;
            }
        }

        public static string Copyright
        {
            get
            {
                string copyright = string.Empty;
                Assembly assembly = Assembly.GetExecutingAssembly();
                if ((object)assembly != null)
                {
                    object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                    if (attributes != null && attributes.Length > 0)
                    {
                        copyright = ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
                    }
                }
                return copyright;
            }
        }

        public static string Trademark
        {
            get
            {
                string trademark = string.Empty;
                Assembly assembly = Assembly.GetExecutingAssembly();
                if ((object)assembly != null)
                {
                    object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyTrademarkAttribute), false);
                    if (attributes != null && attributes.Length > 0)
                    {
                        trademark = ((AssemblyTrademarkAttribute)attributes[0]).Trademark;
                    }
                }
                return trademark;
            }
        }

        public static string AssemblyVersion
        {
            get
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                return assembly.GetName().Version.ToString();
            }
        }

        public static string AssemblyVersionMajor
        {
            get
            {
                string[] parts = AssemblyVersion.Split('.');
                return parts[0];
            }
        }

        public static string AssemblyVersionMinor
        {
            get
            {
                string[] parts = AssemblyVersion.Split('.');
                return parts[1];
            }
        }

        public static string FileVersion
        {
            get
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                // Location is the path of the file the assembly was loaded from, and
                // FileVersionInfo reads the version resource stored in that file.
                FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(assembly.Location);
                return versionInfo.FileVersion;
            }
        }

        public static string FileVersionMajor
        {
            get
            {
                string[] parts = FileVersion.Split('.');
                return parts[0];
            }
        }

        public static string FileVersioMinor
        {
            get
            {
                string[] parts = FileVersion.Split('.');
                return parts[1];
            }
        }

        public static string Guid
        {
            get
            {
                string guid = string.Empty;
                Assembly assembly = Assembly.GetExecutingAssembly();
                if ((object)assembly != null)
                {
                    object[] attributes = assembly.GetCustomAttributes(typeof(GuidAttribute), false);
                    if (attributes != null && attributes.Length > 0)
                    {
                        // Value is the GUID text exactly as written in the attribute, returned
                        // without parsing it into a Guid.
                        guid = ((GuidAttribute)attributes[0]).Value;
                    }
                }
                return guid;
            }
        }

        public static string FileName
        {
            get
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(assembly.Location);
                // OriginalFilename comes from the version resource, not from the disk. A renamed
                // executable therefore still reports the name recorded when it was built.
                return versionInfo.OriginalFilename;
            }
        }

        public static string FilePath
        {
            get
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(assembly.Location);
                // FileVersionInfo.FileName is the full path it was given, so this returns the
                // assembly's load location, not the recorded original name.
                return versionInfo.FileName;
            }
        }
    }
}
