using System;
using System.IO;
namespace DORMEZO.PELROLIA.FENNERIO.Framework.FileManagement.FileIO
{
	/// <summary>
	/// This class is responsible for performing various input/output functions.
	/// </summary>  
	public class FileIOManager
	{    
		private string fileName = null;
		private string fileDirectoryName = null;
		private DirectoryInfo directoryInfo = null;
		private FileInfo file = null;
		string outPut = null;
    
		#region Contain method calls
		/// <summary>
		/// Used to a create a new file in the specified directory.
		/// </summary>
		/// <param name="filePathName">The name of the file to create, including its path (ex: DirectoryPath/FileName)</param>
		public FileIOManager( string filePathName)
		{
			file = new FileInfo(filePathName); 
			FileName = file.Name;
			FileDirectoryName = file.DirectoryName;
			directoryInfo = file.Directory;
			file.Refresh();
		}
      
		#endregion


		#region Public Properties
			/// <summary>
			/// Gets and sets the name of the file.
			/// </summary> 
			public string FileName{get{ return fileName;} set{ fileName = value;}}

			/// <summary>
			/// Gets and sets the name of the directory from which the file originates.
			/// </summary>
			public string FileDirectoryName{get{ return fileDirectoryName;} set{fileDirectoryName = value;}}

			/// <summary>
			/// Flag that indicates whether the file exists.
			/// </summary>
			public bool Exists{get { return this.FileExists();}}

			/// <summary>
			/// Gets the file extension where extension includes the period (.)
			/// </summary>
			public string FileExtension {get { return file.Extension;}}

			/// <summary>
			/// Gets the directory in which the file exists.
			/// </summary>
			public DirectoryInfo FileDirectory{get { return directoryInfo;}}

			/// <summary>
			/// Gets the content of the file as a string.
			/// </summary> 
			public string GetFileContent
			{
				get{
					if(this.Exists)
					{   FileStream fs= file.OpenRead();
						StreamReader reader = new  StreamReader(fs);
						outPut=reader.ReadToEnd();
						reader.Close();
						fs.Close();
					}
			
					return outPut;
				}
			}

		#endregion
	  
		#region Public Methods
		/// <summary>
		/// This method determines the existence of the file based on the 
		/// objects file path name for the current file.  
		/// </summary>
		/// <returns>True if the file exists.</returns>
		private bool FileExists()
		{
			file.Refresh();
			if (!file.Exists) return false; 
			else return true;
		}

		/// <summary>
		/// Creates the file indicated by the path passed to the constructor.
		/// </summary>
		public void CreateFile()
		{ 
			if(!FileExists())
				file.Create().Close(); 
		}

		/// <summary>
		/// Deletes the file indicated by the path passed to the constructor.
		/// </summary>
		public void DeleteFile()
		{
			if(FileExists())
				file.Delete();
		}

		/// <summary>
		/// Deletes a specific file based on some user criteria.
		/// </summary>
		/// <param name="fileLocation">The directory that holds the files.</param>
		/// <param name="fileId">The name of the file to delete.  Can either be a full name (ex: acetone.pdf) 
		/// or a partial name (ex: acetone)</param>
		/// <param name="fileIdIsFullName">If true fileId represents the full file name. If false fileId represents
		/// some part of the file name.</param>
		/// <param name="fileExtension">The file extension of the file to be deleted.</param>
		public static void DeleteFiles(string fileLocation, string fileId, bool fileIdIsFullName, string fileExtension)
		{
			if (fileLocation == null || fileId == null)
				throw new ArgumentNullException(); 

			DirectoryInfo dir = new DirectoryInfo(fileLocation);
			bool extensionGiven = false;
			if (fileExtension != null)
				extensionGiven = true;

			if ((dir != null) && System.IO.Directory.Exists(fileLocation))
			{
				bool delete;
				bool extensionsAreEqual;
				foreach(FileInfo file in dir.GetFiles())
				{
					delete = false;
					extensionsAreEqual = false;
					if (file != null)
					{
						if (extensionGiven)
						{
							if (fileExtension == file.Extension)
								extensionsAreEqual = true;
						}
				 
						if (fileIdIsFullName)
						{
							if (file.Name == fileId) 
								delete = true;
						}
						else
						{
							if (file.Name.IndexOf(fileId) > -1)
								delete = true;
						}

						if (extensionGiven)
						{
							if (delete && extensionsAreEqual)
								file.Delete();
						}
						else
						{
							if (delete)
								file.Delete();
						}
					} // file != null
				} 
			} // dir != null
		}

		/// <summary>
		/// Writes the passed string value to the file.
		/// </summary>
		/// <param name="value">The string to be written to the file.</param>
		/// <param name="append">If true, the string is appended to the end of
		/// the file.</param>
		public void WriteFile(string value, bool append)
		{
			StreamWriter writer = new StreamWriter(file.FullName, append);
			writer.WriteLine(value);
			writer.Flush();
			writer.Close();
		} 
		#endregion
	}//END CLASS DEFINITION FileIOManager
}//namespace
