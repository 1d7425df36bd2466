using System.Collections.Generic;

namespace Bralerio.AppServices.Exception
{
	/// <summary>
	/// The kinds of error that a data-access call gathers: a plain error such as a refused
	/// dependency, or a broken unique rule.
	/// </summary>
	public enum ErrorTypes
	{
		Error,
		Unique
	}

	/// <summary>
	/// The errors a data-access call gathers before it reports them all in one application
	/// exception; each record is a message such as "0~1~Agency~" with its type.
	/// </summary>
	public class ErrorCollection : List<(ErrorTypes Type, string Message)>
	{
		public void Add(string message)
		{
			Add((ErrorTypes.Error, message));
		}

		public ErrorCollection Filter(ErrorTypes errorType)
		{
			ErrorCollection found = new ErrorCollection();
			found.AddRange(FindAll(error => error.Type == errorType));
			return found;
		}
	}

	/// <summary>
	/// The application exception that the data-access layer throws: either a failure wrapped
	/// with the name of the method it came through, or the gathered errors, kept in Errors.
	/// </summary>
	public class Exception : System.Exception
	{
		public Exception(string message, System.Exception innerException) : base(message, innerException)
		{
		}

		public Exception(ErrorCollection errors)
			: base(string.Join(System.Environment.NewLine, errors.ConvertAll(error => error.Message)))
		{
			Errors = errors;
		}

		public ErrorCollection Errors { get; }
	}
}
