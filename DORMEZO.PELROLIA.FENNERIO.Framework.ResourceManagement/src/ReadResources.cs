using System.Reflection;
using System.Collections;
using System.Resources;
using System.Windows.Forms;

namespace DORMEZO.PELROLIA.FENNERIO.Framework.ResourceManagement
{
    /// <summary>
    /// Helper to read resources from an assembly or from a resource file.
    /// </summary>
    public class ReadResources
    {
        private string resourceFileName = null;

        public ReadResources(string resourceFileName)
        {
            this.resourceFileName = resourceFileName;
        }

        /// <summary>
        /// Returns the resource keys in an ArrayList. If there are no values then 
        /// an empty ArrayList is returned.
        /// </summary>
        public ArrayList GetResourceNames
        {
            get { return GetEntry(true); }
        }

        /// <summary>
        /// Returns the resource values in an ArrayList. If there are no values then 
        /// an empty ArrayList is returned.
        /// </summary>
        public ArrayList GetResourceValues
        {
            get { return GetEntry(false); }
        }


        /// <summary>
        /// Function returning string from the resource file
        /// </summary>
        /// <param name="callingAssembly">calling assembly</param>
        /// <param name="resourceFileName">resource file name</param>
        /// <param name="resourceTagName">tag name identifying the string to retrieve from the resource file</param>
        public string GetResourceString(System.Reflection.Assembly callingAssembly, string resourceFileName, string resourceTagName)
        {
            string returnValue = null;

            ResourceManager resourceManager = new ResourceManager(resourceFileName, callingAssembly);

            returnValue = resourceManager.GetString(resourceTagName);

            return returnValue;
        }


        /// <summary>
        /// Function returning string from the resource file
        /// </summary>
        /// <param name="resourceFileName">resource file name</param>
        /// <param name="resourceTagName">tag name identifying the string to retrieve from the resource file</param>
        public string GetResourceString(string resourceFileName, string resourceTagName)
        {
            string returnValue = null;

            using (ResXResourceReader rr = new ResXResourceReader(resourceFileName))
            {
                if (rr != null)
                {
                    foreach (DictionaryEntry d in rr)
                    {
                        if (d.Key.ToString() == resourceTagName) 
                        {
                            returnValue = d.Value.ToString();
                            break;
                        }
                    }
                }
            }

            return returnValue;
        }

        private ArrayList GetEntry(bool key)
        {
            ArrayList resourceValues = new ArrayList();

            using (ResXResourceReader rr = new ResXResourceReader(resourceFileName))
            {
                foreach (DictionaryEntry d in rr)
                {
                    if (key)
                        resourceValues.Add(d.Key);
                    else
                        resourceValues.Add(d.Value);
                }
            }

            return resourceValues;
        }
    }
}
