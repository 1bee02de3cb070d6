/*
 * Keeps one static message shared process-wide; reading GetException after setting it builds an
 * ApplicationException with that message, or returns null if none was set.
 */
using System;

namespace DORMEZO.PELROLIA.FENNERIO.Framework.ExceptionManagement
{
	/// <summary>
	/// Summary description for GenerateException.
	/// </summary>
	[Serializable]
	public class GenerateException
	{
		public GenerateException()
		{
		}

		//Windows NON-catastrophic exception message
		static string message = null;
		public static Exception GetException
		{
			get
			{
				if (message != null)
				{
					// Each read creates a new exception object.
					ApplicationException appException = new ApplicationException(message);
					return appException;
				}
				else return null;
			}
		}

		public static string SetExceptionMessage
		{
			set{message = value;}
		}
	}
}
