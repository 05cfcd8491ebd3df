/*
 * Scoped logger that prefixes each message with its name and raises one of three static events,
 * shared by every instance, for information, warnings and errors. With bounds on, which is the
 * default, creating an instance logs "+", Dispose logs "-" and suppresses finalization, and the
 * finalizer logs "~" only for an instance that was never disposed. A using block therefore
 * brackets its work with + and -. Messages with no subscriber are dropped.
 */
using System;
using System.Text;

namespace MessageCenter.Utils
{
	public class Log : IDisposable
	{
		public delegate void LogDelegate( string message );

		private static LogDelegate _LogErrorEvent;

		public static event LogDelegate LogErrorEvent
		{
			add
			{
				_LogErrorEvent += value;
			}
			remove
			{
				_LogErrorEvent -= value;
			}
		}

		private static LogDelegate _LogWarningEvent;

		public static event LogDelegate LogWarningEvent
		{
			add
			{
				_LogWarningEvent += value;
			}
			remove
			{
				_LogWarningEvent -= value;
			}
		}


		private static LogDelegate _LogInformationEvent;

		public static event LogDelegate LogInformationEvent
		{
			add
			{
				_LogInformationEvent += value;
			}
			remove
			{
				_LogInformationEvent -= value;
			}
		}


		private bool _bounds;
		private string _name;

		public Log( String name )
			: this( name, true )
		{
		}

		public Log( String name, bool bounds )
		{
			this._name = name;
			this._bounds = bounds;
			if( _bounds )
			{
				Info( "+" );
			}
		}

		/// <summary>
		/// Runs on the finalizer thread at an unpredictable time, so "~" entries may appear
		/// anywhere among other output.
		/// </summary>
		~Log()
		{
			if( _bounds )
			{
				Info( "~" );
			}
		}

		private string Message( string message )
		{
			return _name + ": " + message;
		}

		public void Info( String message )
		{
			Info( message, null );
		}

		public void Info( String message, Exception e )
		{
			// ?.Invoke reads the static delegate once, so a handler removed on another thread
			// during the call cannot cause a null dereference.
			_LogInformationEvent?.Invoke( MessageExceptionToString( message, e ) );
		}

		public void Warning( String message )
		{
			Warning( message, null );
		}

		public void Warning( String message, Exception e )
		{
			_LogWarningEvent?.Invoke( MessageExceptionToString( message, e ) );
		}

		public void Error( String message )
		{
			Error( message, null );
		}

		public void Error( String message, Exception e )
		{
			_LogErrorEvent?.Invoke( MessageExceptionToString( message, e ) );
		}

		public string MessageExceptionToString( String message, Exception e )
		{
			StringBuilder sb = new StringBuilder();
			sb.Append( Message( message ) );
			if( e != null )
			{
				sb.Append( Environment.NewLine );
				sb.Append( ExceptionToString( e ) );
			}
			return sb.ToString();
		}

		/// <summary>
		/// Appends message, source, help link and stack trace, each skipped when null, then
		/// recurses so nested causes follow from outer to inner.
		/// </summary>
		public static string ExceptionToString( Exception e )
		{
			StringBuilder sb = new StringBuilder();
			if( e != null )
			{
				sb.Append( AppendStringArg( e.Message ) );
				sb.Append( AppendStringArg( e.Source ) );
				sb.Append( AppendStringArg( e.HelpLink ) );
				sb.Append( AppendStringArg( e.StackTrace ) );

				if( e.InnerException != null )
				{
					sb.Append( Environment.NewLine + ExceptionToString( e.InnerException ) );
				}
			}
			return sb.ToString();
		}

		public static string AppendStringArg( String arg )
		{
			string argm = "";
			if( arg != null )
			{
				argm = arg + Environment.NewLine;
			}
			return argm;
		}

		#region Члены IDisposable

		public void Dispose()
		{
			if( _bounds )
			{
				Info( "-" );
			}
			GC.SuppressFinalize( this );
		}

		#endregion
	}

}
