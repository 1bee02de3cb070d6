/*
 * Wraps one file path given at construction and offers creating, reading, writing (append or
 * overwrite) and deleting that file, plus a static helper that deletes matching files in a folder.
 * The constructor builds a FileInfo once and records its name and folder. Later calls all go
 * through that same FileInfo and refresh it first where existence matters, because FileInfo caches
 * the file's state. Text read from the file is kept in a field that later reads share.
 */
using System;
using System.IO;

namespace DORMEZO.PELROLIA.FENNERIO.BAF.FileManagement.FileIO
{

	/// <summary>
	/// Creates, reads, writes and deletes files.
	/// </summary>
	public class FileIOManager
	{
        #region Private Fields

        private string fileName;
        private string fileDirectoryName;
        private DirectoryInfo directoryInfo;
        private FileInfo file;
        private string outPut;
        #endregion

        #region Constructor

        /// <summary>
        /// Creates an instance of the FileIOManager class for the Filename provided.
        /// </summary>
        /// <remarks>
        /// The caller needs to provide fully qualified filePath.
        /// </remarks>
        /// <param name="filePathName"></param>
        public FileIOManager(string filePathName)
        {
            file = new FileInfo(filePathName);
            // FileName and FileDirectoryName are copies taken here. Setting them later does not
            // redirect any operation, since every operation goes through file.
            this.FileName = file.Name;
            this.FileDirectoryName = file.DirectoryName;
            this.directoryInfo = file.Directory;
            file.Refresh();
        }

        #endregion

        #region Accesor Methods

        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        public string FileDirectoryName
        {
            get { return fileDirectoryName; }
            set { fileDirectoryName = value; }
        }

        /// <summary>
        /// Confirms whether provided file already exists or not.
        /// </summary>
        public bool Exists
        {
            // Refreshes the file state before reading file.Exists.
            get { return FileExists(); }
        }

        public string FileExtension
        {
            get { return file.Extension; }
        }

        public DirectoryInfo FileDirectory
        {
            get { return this.directoryInfo; }
        }

        public string GetFileContent
        {
            get
            {
                // If the file is missing, nothing is read and outPut is returned as it stands: the
                // text of the last successful read, or null if there was none.
                if (Exists)
                {
                    FileStream fs = file.OpenRead();
                    StreamReader sr = new StreamReader(fs);
                    // StreamReader detects the encoding from a byte order mark and otherwise reads
                    // as UTF-8.
                    outPut = sr.ReadToEnd();
                    sr.Close();
                    fs.Close();
                }
                return outPut;
            }
        }

        private bool FileExists()
        {
            // FileInfo caches Exists, so without Refresh a file created or deleted after the last
            // check would be reported wrongly.
            file.Refresh();
            if (!file.Exists)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates a file if not already existing.
        /// </summary>
        public void CreateFile()
        {
            file.Refresh();
            // Create returns an open FileStream. Closing it at once releases the handle so
            // WriteFile and GetFileContent can open the file afterwards.
            if (!file.Exists)
                file.Create().Close();
        }

        /// <summary>
        /// Deletes a file if existing.
        /// </summary>
        public void DeleteFile()
        {
            if (FileExists())
                file.Delete();
        }

        /// <summary>
        /// Deletes files in the top level of fileLocation, not in subfolders. A file's name must
        /// equal fileId, or contain it when fileIdIsFullName is false. When fileExtension is not
        /// null, its Extension must also equal fileExtension, including the leading dot and with
        /// case counting. Example: fileId "log", fileIdIsFullName false and ".txt" delete
        /// "app_log.txt" but not "app_log.TXT" or "log.csv". A missing directory deletes nothing
        /// and throws nothing.
        /// </summary>
        public static void DeleteFiles(string fileLocation, string fileId, bool fileIdIsFullName, string fileExtension)
        {
            // Both operands of | are evaluated, and either null throws before any file is touched.
            if (fileLocation == null | fileId == null)
            {
                throw new ArgumentNullException();
            }

            // Get the current directory.
            DirectoryInfo g = new DirectoryInfo(fileLocation);
            bool extensionTest = false;
            if (fileExtension != null)
            {
                extensionTest = true;
            }
            if (!(g == null) & Directory.Exists(fileLocation))
            {
                // Loop through the files in the directory. 
                //		Find the matching files
                bool nameTest;
                bool extTest;
                foreach (FileInfo fi in g.GetFiles())
                {
                    nameTest = false;
                    extTest = false;
                    if (!(fi == null))
                    {
                        if (extensionTest)
                        {
                            if (fileExtension == fi.Extension)
                            {
                                extTest = true;
                            }
                        }
                        if (fileIdIsFullName)
                        {
                            if (fi.Name == fileId)
                            {
                                nameTest = true;
                            }
                        }
                        else
                        {
                            if (fi.Name.IndexOf(fileId) > -1)
                            {
                                nameTest = true;
                            }
                        }
                        //		Delete the file
                        if (extensionTest)
                        {
                            if (nameTest & extTest)
                            {
                                fi.Delete();
                            }
                        }
                        else
                        {
                            if (nameTest)
                            {
                                fi.Delete();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes a line in the current file.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="append"></param>
        public void WriteFile(string value, bool append)
        {
            // The append flag picks appending or overwriting, and a missing file is created.
            // Closing releases the handle so the file can be opened again right away.
            StreamWriter sw = new StreamWriter(file.FullName, append);
            sw.WriteLine(value);
            sw.Flush();
            sw.Close();
        }
        #endregion
    }
}
