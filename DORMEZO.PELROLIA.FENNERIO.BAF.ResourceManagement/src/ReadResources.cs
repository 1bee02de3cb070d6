/*
 * Reads string resources either from a compiled resource set in an assembly, through
 * ResourceManager, or from a .resx file on disk, through ResXResourceReader. The constructor
 * stores one .resx path, and both list properties reopen that file on each access through one
 * shared enumeration helper. Both GetResourceString overloads ignore the stored path and use the
 * file or base name passed to each call.
 */
using System.Collections;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;

namespace DORMEZO.PELROLIA.FENNERIO.BAF.ResourceManagement
{
    public class ReadResources
    {
        private string resourceFileName;

        public ReadResources(string resourceFileName)
        {
            this.resourceFileName = resourceFileName;
        }

        public ArrayList GetResourceNames
        {
            get
            {
                return GetEntry(true);
            }
        }

        public ArrayList GetResourceValues
        {
            get
            {
                return GetEntry(false);
            }
        }


        public string GetResourceString(Assembly callingAssembly, string resourceFileName, string resourceTagName)
        {
            string returnValue = null;
            // The resource file name acts as the manifest base name here, and GetString yields
            // null when the tag is absent.
            ResourceManager resMan = new ResourceManager(resourceFileName, callingAssembly);
            returnValue = resMan.GetString(resourceTagName);
            return returnValue;

        }


   
        public string GetResourceString(string resourceFileName, string resourceTagName)
        {
            string returnValue = null;

            using (ResXResourceReader reader = new ResXResourceReader(resourceFileName))
            {
                if (reader != null)
                {
                    // This scans linearly and stops at the first key that matches with
                    // case-sensitive string equality, so a missing tag leaves null.
                    foreach (DictionaryEntry dict in reader)
                    {
                        if (dict.Key.ToString() == resourceTagName)
                        {
                            returnValue = dict.Value.ToString();
                            break;
                        }
                    }

                }
            }
            return returnValue;
        }
        /// <summary>
        /// Function that returns resource names or resource values.
        /// </summary>
        /// <param name="key">bool to get resource names when true or resource values
        /// when false.</param>
        /// <returns>ArrayList</returns>
        private ArrayList GetEntry(bool key)
        {
            ArrayList entries = new ArrayList();

            using (ResXResourceReader reader = new ResXResourceReader(resourceFileName))
            {
                // Names and values come from separate passes over the same file, so index i in one
                // list matches index i in the other only while the file stays unchanged.
                foreach (DictionaryEntry dict in reader)
                {
                    if (key)
                    {
                        entries.Add(dict.Key);
                    }
                    else
                    {
                        entries.Add(dict.Value);
                    }
                }
            }
            return entries;
        }
    }
}
