/*
 * Flattens an exception into text. An AggregateException is expanded into its inner exceptions,
 * each formatted recursively and joined by newlines. Any other exception is walked down its
 * InnerException chain, one message per line. When asked, each link is followed by its source,
 * method, type and stack trace.
 */
using System;
using System.Linq;

namespace MyException.FW.Helper
{
    public static class ExceptionHelper
    {
        public static string GetMessage(Exception ex, bool isAvecPileAppel)
        {
            var message = string.Empty;

            // An AggregateException with no inner exceptions falls through to the chain walk
            // below, so its own message is still returned.
            if (ex is AggregateException exceptions)
            {
                var messages = exceptions.InnerExceptions.Select(e => GetMessage(e, isAvecPileAppel)).ToList();

                if (messages.Any())
                {
                    return messages.Aggregate((a, b) => a + Environment.NewLine + b);
                }
            }

            // With a null ex the loop does not run and the empty string is returned. Example: "A"
            // wrapping "B", without stack, gives "A", a newline, then "B".
            for (Exception exception = ex; exception != null; exception = exception.InnerException)
            {
                if (!string.IsNullOrEmpty(message))
                    message += Environment.NewLine;

                message += exception.Message;

                // TargetSite is null for an exception that was never thrown, so such links get
                // only their message.
                if (isAvecPileAppel && exception.TargetSite != null)
                {
                    message = message + Environment.NewLine +
                              "Source : " + exception.Source + " : " + exception.TargetSite.Name +
                              "\tException type : " + exception.GetType()
                              + Environment.NewLine + exception.StackTrace + Environment.NewLine;
                }
            }

            return message;
        }
    }
}
