/*
 * Read-only pair of a log message and its Log.Level severity, both set once in the constructor.
 */
using SingletonLogger.Logger;

namespace GARRALIA
{
    public class LogEventArgs
    {
        private string _message;
        private Log.Level _level; 

        public string Message
        {
            get { return _message; }
        }

        public Log.Level Level
        {
            get { return _level; }
        }

        public LogEventArgs(string Message, Log.Level Level)
        {
            _message = Message;
            _level = Level; 
        }
    }
}
