using System;
using System.Collections.Specialized;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using Microsoft.ApplicationBlocks.ExceptionManagement;


namespace DORMEZO.PELROLIA.FENNERIO.SoilDataViewer
{
	/// <summary>
	/// Holds the application name and log file path in static fields, so every instance and the
	/// static logging methods share the most recent values passed to the constructor.
	/// </summary>
	public class clsErrorHandler
	{

		// Purpose: Constructor for the Error Handler class module
		// Accepts: (1) Log File to which exception information will be written
		//          (2) Name of the Application potentially throwing the exception
		//              This value is displayed in the MsgBox title bar
		// Returns: Nothing
		public clsErrorHandler(string myLogFile, string myAppName)
		{
			try
			{

				AppName = (myAppName == null ? "" : myAppName.Trim());
				LogFilePath = (myLogFile == null ? "" : myLogFile.Trim());

				// This checks the untrimmed argument, so a path of only spaces passes here and
				// fails later inside the try, surfacing as the wrapped "could not be created"
				// exception.
				if (myLogFile.Length == 0)
				{
					throw new Exception("A file must be specified for logging errors.");
				}
				else
				{

					// Creates any missing parent folders so the StreamWriter opened in append mode
					// by the logging methods can find the file.
					if (Path.GetDirectoryName(LogFilePath) != null && Path.GetDirectoryName(LogFilePath).Length > 0 && !Directory.Exists(Path.GetDirectoryName(LogFilePath)))
					{
						Directory.CreateDirectory(Path.GetDirectoryName(LogFilePath));
					}

					if (!File.Exists(LogFilePath))
					{
						// File.Create returns an open stream, so it is closed at once to release
						// the handle before the file is appended to.
						FileStream f = File.Create(LogFilePath);
						f.Close();

						f = File.OpenRead(LogFilePath);
						f.Close();
					}
				}

			}
			catch (Exception myEx)
			{
				// Any failure, including the empty-path check above, is rethrown with the path in
				// the message and the cause as the inner exception.
				throw new Exception("Error log file " + LogFilePath + " could not be created.", myEx);
			}
		}


		// Purpose: Write exception information to both a log file and the screen
		// Accept: (1) object of class Exception containing exception information
		//         (2) string to display on the screen along with the exception message
		// Return: Nothing
		public void HandleError(object ex, string message)
		{
			// A null message falls back to the exception text, so a null message and a null
			// exception together throw here.
			string sMsg = (message == null ? ex.ToString() : message.Trim());

			if (ex != null)
			{
				// A non-Exception object becomes null through the "as" cast and is passed to
				// LogToFile that way.
				LogToFile(ex as Exception, sMsg);
			}

			// An empty or all-space message is still logged but shows no dialog.
			if (sMsg.Length > 0)
			{
				MessageBox.Show(sMsg, AppName);
			}
		}


		// Purpose: Log an Exception to the specified log file
		// Accept: (1) object of class Exception containing exception information
		//         (2) additional message to write to the file
		// Return: Nothing
		public static void LogToFile(Exception ex, string message)
		{
			StreamWriter myLogWriter = null;
			XmlTextWriter myXMLWriter = null;

			try
			{
				// Opens in append mode, so each entry is added to the end of the file and earlier
				// entries stay.
				using (myLogWriter = new StreamWriter(LogFilePath, true))
				{

					if (myLogWriter == null)
					{
						throw new FileNotFoundException("Error log file " + LogFilePath + " could not be located.");
					}
					else
					{
						NameValueCollection adtlData = new NameValueCollection();
						adtlData.Add("DateTime", DateTime.UtcNow.ToLocalTime().ToString());
						adtlData.Add("UserMessage", message);

						// The timestamp and user message travel as additional info so they are
						// serialized into the same XML block as the exception.
						XmlDocument myXML = ExceptionManager.SerializeToXml(ex, adtlData);

						using (myXMLWriter = new XmlTextWriter(myLogWriter))
						{
							myXMLWriter.Formatting = Formatting.Indented;
							myXML.WriteContentTo(myXMLWriter);
							// Two blank lines separate one XML entry from the next in the log.
							myLogWriter.WriteLine();
							myLogWriter.WriteLine();
							myLogWriter.Flush();
						}

						myLogWriter.Close();

					}

		}

			}
			catch (Exception myEx)
			{
				// Logging failures are shown to the user, not rethrown, so a caller never sees an
				// exception from logging.
				MessageBox.Show(myEx.Message, AppName);
			}
			finally
			{
				if (myXMLWriter != null)
				{
					myXMLWriter.Close();
				}

				if (myLogWriter != null)
				{
					myLogWriter.Close();
				}
            }
		}


		// Purpose: Log a message without Exception information to the specified log file
		// Accept: (1) additional message to write to the file
		// Return: Nothing
		public static void LogDebugToFile(string message)
		{
			StreamWriter myLogWriter = null;

			try
			{
				using (myLogWriter = new StreamWriter(LogFilePath, true))
				{

					if (myLogWriter == null)
					{
						throw new FileNotFoundException("Error log file " + LogFilePath + " could not be located.");
					}
					else
					{
						// Unlike LogToFile, this writes a plain text line stamped with local time
						// rather than XML.
						myLogWriter.Write(DateTime.Now + " : ");
						myLogWriter.WriteLine(message);
						myLogWriter.WriteLine();
						myLogWriter.Flush();

						myLogWriter.Close();

					}

				}

			}
			catch (Exception myEx)
			{
				MessageBox.Show(myEx.Message, AppName);
			}
			finally
			{
				if (myLogWriter != null)
				{
					myLogWriter.Close();
				}
			}
		}

		//=============================================
		//Private Class Members and Procedures
		//=============================================

		private static string AppName = "";
		private static string LogFilePath = "";

	}
}
