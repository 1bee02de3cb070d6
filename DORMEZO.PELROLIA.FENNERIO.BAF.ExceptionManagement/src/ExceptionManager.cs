/*
 * Sends an exception, or any other object, to up to three places chosen by the caller's flags: the
 * Exception Management Application Block publisher, an appended XML log file, and a message box.
 * The log file path is kept in static state, so a path set once is used by later calls that pass
 * null. Setting the path creates an empty file when its directory exists; otherwise the problem is
 * reported through a generated ApplicationException.
 */
using System;
using Microsoft.ApplicationBlocks.ExceptionManagement;
using System.IO;
using System.Collections.Specialized;
using System.Xml;
using System.Windows.Forms;

namespace DORMEZO.PELROLIA.FENNERIO.BAF.ExceptionManagement
{
    [Serializable]
    public class GenerateException
    {
        /// <summary>
        /// Shared by all callers; GetException stays null until a message has been set.
        /// </summary>
        private static string message;

        public GenerateException()
        {

        }

        /// <summary>
        /// Each read builds a new ApplicationException, so two reads give two distinct instances
        /// with the same message.
        /// </summary>
        public static Exception GetException
        {
            get
            {
                if (message  != null)
                {
                    return new ApplicationException(message);
                }

                return null;
            }
        }

        public static string SetExceptionMessage
        {
            set
            {
                message = value;
            }
        }
    }

    public class ExceptionHandler : GenerateException
    {
        private static string logFile;
        private static FileInfo file;

        /// <summary>
        /// A non-Exception ex becomes null through the as casts, so the publisher step skips it and
        /// only its string form reaches the message box.
        /// </summary>
        public static void HndException(object ex, string logFilePathName, bool logEvent, bool logToFile, bool messageBox)
        {
            if(logFilePathName != null)
            {
                SetLogFile = logFilePathName;
            }

            if (logEvent)
            {
                LogToEventViewer(ex as Exception);
            }

            // The path set by SetLogFile is kept even when its directory is missing, so writing is
            // still tried and its failure is reported by LogToFile.
            if (logToFile & logFile != null)
            {
                LogToFile(ex as Exception);
            }

            if (messageBox)
            {
                // A non-Exception argument is shown through its string form.
                MessageBoxOut(ex is Exception ? ((Exception)ex).Message : Convert.ToString(ex), MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Appends one indented XML record per exception, followed by two blank lines that separate
        /// records; any failure is shown and published instead of rethrown.
        /// </summary>
        private static void LogToFile(Exception ex)
        {
            XmlTextWriter xmlText = null;
            StreamWriter writeLog = null;

            try
            {
                writeLog = new StreamWriter(logFile, true);

                if(writeLog != null)
                {
                    NameValueCollection dates = new NameValueCollection();

                    // The timestamp is passed as an extra name-value entry that SerializeToXml
                    // includes in the XML.
                    dates.Add("DateTime", DateTime.UtcNow.ToLocalTime().ToString());

                    XmlDocument xmlDoc = ExceptionManager.SerializeToXml(ex, dates);

                    xmlText = new XmlTextWriter(writeLog);
                    xmlText.Formatting = Formatting.Indented;

                    xmlDoc.WriteContentTo(xmlText);
                    writeLog.WriteLine();
                    writeLog.WriteLine();
                    writeLog.Flush();
                }
                else
                {
                    throw new System.IO.FileNotFoundException("Log file: " + logFile + " could not be located.");
                }
                
            }
            catch (Exception er)
            {
                MessageBoxOut(er.Message, MessageBoxIcon.Error);
                LogToEventViewer(er);
            }
            finally
            {
                // Closing the XmlTextWriter also closes the StreamWriter beneath it, so the
                // StreamWriter is closed directly only when the XML writer was never created.
                if(xmlText != null)
                {
                    xmlText.Close();
                }
                else if(writeLog != null)
                {
                    writeLog.Close();
                }
            }
        }

        private static void LogToEventViewer(Exception ex)
        {
            if(ex != null)
            {
                ExceptionManager.Publish(ex);
            }
        }

        private static void MessageBoxOut(string outPut, MessageBoxIcon iconType)
        {
            MessageBox.Show(outPut, null, MessageBoxButtons.OK, iconType, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification); 
        }

        public static string SetLogFile
        {
            set
            {
                logFile = value;
                SetUpLogFile();
            }
        }

        private static void SetUpLogFile()
        {
            file = new FileInfo(logFile);

            if (DirectoryExists(file))
            {
                try
                {
                    if (!file.Exists)
                    {
                        // Closing the stream right away frees the file so the StreamWriter in
                        // LogToFile can open it later.
                        file.Create().Close();
                    }
                }
                catch (Exception er)
                {
                    MessageBoxOut("The log file could not be created.", MessageBoxIcon.Error);
                    LogToEventViewer(er);
                }
            }
            else
            {
                // The message is stored first so that GetException returns an exception rather
                // than null.
                GenerateException.SetExceptionMessage = "The specified log file path could not be found.";

                LogToEventViewer(GenerateException.GetException);
                MessageBoxOut(GenerateException.GetException.Message, MessageBoxIcon.Error);
            }
        }

        private static bool DirectoryExists(FileInfo file)
        {
            DirectoryInfo dirInfo = file.Directory;

            return dirInfo.Exists;
        }
    }
}
