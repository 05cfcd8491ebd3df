using System;
using System.Runtime.InteropServices;
using System.Text;

namespace MessageCenter.Utils
{
#if COMMON
    [ComVisible( false )]
#endif
    public class Log : IDisposable
    {
        private bool bounds;
        private String caption;

        public delegate void LogDelegate( String message );
        public static event LogDelegate LogErrorEvent;
        public static event LogDelegate LogWarningEvent;
        public static event LogDelegate LogInformationEvent;

        public Log( String name ) : this( name, true ) { }
        public Log( String name, Boolean bounds )
        {
            caption = name;
            this.bounds = bounds;
            if ( this.bounds )
                Info( Strings.LogStart );
        }

        ~Log()
        {
            if ( bounds )
                Info( Strings.LogEnd );
        }

        private String getMessage( String message )
        {
            return caption + Strings.LogDivider + message;
        }

        public void Info( String message )
        {
            Info(message, null);
        }

        public void Info( String message, Exception e)
        {
            if ( LogInformationEvent != null )
                LogInformationEvent( MessageExceptionToString( message, e ) );
        }

        public void Warning( String message )
        {
            Warning( message, null );
        }

        public void Warning( String message, Exception e )
        {
            if ( LogWarningEvent != null )
                LogWarningEvent( MessageExceptionToString( message, e ) );
        }

        public void Error( String message )
        {
            Error( message, null );
        }

        public void Error( String message, Exception e )
        {
            if (LogErrorEvent != null)
                LogErrorEvent( MessageExceptionToString( message, e ) );
        }

        public String MessageExceptionToString( String message, Exception e )
        {
            StringBuilder sb = new StringBuilder();
            sb.Append( getMessage( message ) );
            if (e != null)
            {
                sb.Append(Environment.NewLine);
                sb.Append(ExceptionToString(e));
            }
            return sb.ToString();

        }
        public static String ExceptionToString( Exception e )
        {
            StringBuilder sb = new StringBuilder();
            if ( e != null )
            {
                sb.Append( AppendStringArg( e.Message ) );
                sb.Append( AppendStringArg( e.Source ) );
                sb.Append( AppendStringArg( e.HelpLink ) );
                sb.Append( AppendStringArg( e.StackTrace ) );
                if ( e.InnerException != null )
                    sb.Append( Environment.NewLine + ExceptionToString( e.InnerException ) );
            }
            return sb.ToString();
        }

        public static String AppendStringArg( String arg )
        {
            String sRet = "";
            if ( arg != null )
                sRet = arg + Environment.NewLine;
            return sRet;
        }


        public void Dispose()
        {
            if ( bounds ) 
                Info( Strings.LogStop );
            GC.SuppressFinalize( this );
        }
    }
}
