using System;
using System.Collections.Specialized;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using Microsoft.ApplicationBlocks.ExceptionManagement;
using DORMEZO.PELROLIA.FENNERIO.Framework.ExceptionManagement;

namespace DORMEZO.PELROLIA.FENNERIO.Framework.ExceptionManagement
{
	/// <summary>
	/// Summary description for ExceptionHandler.
	/// </summary>
	public class ExceptionHandler : GenerateException
	{
		//The file that the stack trace will be written to.  Default is null.
		static string logFile = null;
		//Holds information about the log file
		static FileInfo file = null;

		/// <summary>
		/// Handles an exception by writing it to the event log, the log file
		/// and/or a messagebox.
		/// </summary>
		/// <param name="ex">Exception that is being handled</param>
		/// <param name="logFilePathName">Location of log file</param>
		/// <param name="logEvent">Write the exception to the event log?</param>
		/// <param name="logToFile">Write the exception to the exception file?</param>
		/// <param name="messageBox">Write the exception to a messagebox?</param>
		public static void HndException(Object ex, String logFilePathName, bool logEvent, bool logToFile, bool messageBox)
		{
			// A null path keeps the previously set log file, so one call can configure it and
			// later calls can pass null.
			if(logFilePathName != null)
				SetLogFile = logFilePathName;

			//log the exception to the EventViewer
			if(logEvent)
				LogToEventViewer(ex as Exception);
			
			//output the exception to the log file
			if(logToFile & (logFile != null))
				LogToFile(ex as Exception);

			//output the exception to a messagebox
			if(messageBox)
				MessageBoxOut((ex as Exception).Message, MessageBoxIcon.Error);

		}//end of method

		/// <summary>
		/// Called when writing the entire exception to a log file.
		/// </summary>
		/// <param name="ex">The exception being passed</param>
		private static void LogToFile(Exception ex)
		{
			XmlTextWriter writer = null;
			//this allows for writing to the file
			//true simply appends and doesn't overwrite previous stack traces in this file.
			StreamWriter sw = null;

			// Any failure while writing is reported by message box and event log rather than
			// thrown, so handling an error never raises a new one.
			try
			{
				sw = new StreamWriter(logFile, true);

				// The constructor either returns an instance or throws, so the else branch is
				// never reached.
				if(sw != null)
				{
					//we need a collection to store the error info passed into the serializer
					NameValueCollection info = new NameValueCollection();
					// The timestamp goes into the serialized XML next to the exception details.
					info.Add("DateTime", DateTime.UtcNow.ToLocalTime().ToString());

					//the editable section from publish---------
					XmlDocument output = ExceptionManager.SerializeToXml(ex, info);
					//------------------------------------------

					writer = new XmlTextWriter(sw);

					//set XmlTextWriter settings
					writer.Formatting = System.Xml.Formatting.Indented;

					//write to the textwriter
					output.WriteContentTo(writer);

					//put some blank lines in the output
					sw.WriteLine();
					// Two blank lines separate successive XML entries appended to the same file.
					sw.WriteLine();

					//flush the buffer
					sw.Flush();
				}
				else
					throw new FileNotFoundException("Log file: " + logFile + " could not be located.");
			}	
			catch(Exception exc) 
			{
				MessageBoxOut(exc.Message, MessageBoxIcon.Error);
				// This records the logging failure itself, not the original exception.
				LogToEventViewer(exc);
			}
			finally
			{
				// Closing the XmlTextWriter also closes the underlying StreamWriter and releases
				// the file; if the constructor or serialization throws first, the StreamWriter is
				// closed directly.
				if(writer != null) 
					writer.Close();
				else if(sw != null)
					sw.Close();
			}
		}//end of method

		/// <summary>
		/// Called in the event that a user wants the exception logged to the
		/// event viewer.
		/// </summary>
		/// <param name="ex">The exception being passed</param>
		private static void LogToEventViewer(Exception ex)
		{
			if(ex != null)
				ExceptionManager.Publish(ex);
		}//end of method

		/// <summary>
		/// Called in the event that a user wants the exception logged to a
		/// messagebox.
		/// </summary>
		/// <param name="outPut">The string to be logged</param>
		/// <param name="iconType">The type of messagebox icon to be displayed</param>
		private static void MessageBoxOut(String outPut, MessageBoxIcon iconType)
		{	
			// ServiceNotification shows the box on the active desktop even without a logged-on
			// user; the caption is empty.
			MessageBox.Show(outPut, null, MessageBoxButtons.OK, iconType, 
				            MessageBoxDefaultButton.Button1, 
			                MessageBoxOptions.ServiceNotification);
		}//end of method

		/// <summary>
		/// Use this to set the log file.
		/// </summary>
		public static String SetLogFile
		{
			set
			{
				// The path is stored before validation, so a path whose directory is missing still
				// stays set and later writes to it fail inside LogToFile.
				logFile = value;
				SetUpLogFile();
			}
		}//end of method

		/// <summary>
		/// This method sets up the log file.  If its directory does not exist, a
		/// message is logged to the event viewer and shown in a messagebox.
		/// </summary>
		private static void SetUpLogFile()
		{
			//store all the info associated with the log file
			file = new FileInfo(logFile);
	
			//is the directory and do we have an exceptions txt file?
			if(DirectoryExists(file))
			{
				// Creating and immediately closing an empty file lets later appends succeed and
				// surfaces permission problems now.
				try
				{
					//create it if it doesn't exist
					if(!file.Exists)
						file.Create().Close();
				}
				catch(Exception exc)
				{
					MessageBoxOut("The log file could not be created.", MessageBoxIcon.Error);
					LogToEventViewer(exc);
				}
			}//end of if
			else
			{
				//report that the directory didn't exist so the file can't be created
				GenerateException.SetExceptionMessage = "The specified log file path could not be found.";
				// Both reads build a separate exception object from the same shared message.
				LogToEventViewer(GenerateException.GetException);
				MessageBoxOut(GenerateException.GetException.Message, MessageBoxIcon.Error);
			}
		}//end of method

		/// <summary>
		/// Check to see if the directory exists.
		/// </summary>
		/// <param name="file">A FileInfo object containing the file's path</param>
		/// <returns>true if the directory is found.</returns>
		private static Boolean DirectoryExists(FileInfo file)
		{
			// Directory is null for a root path, which would throw here.
			DirectoryInfo dir = file.Directory;

			return dir.Exists;
		}
	}//end of class
}
