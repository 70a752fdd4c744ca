/*
 * Flattens an exception and its chain of inner exceptions into text. There are three forms: one
 * line of messages, a multi-line report that includes each stack trace, and an HTML version of
 * that report. The HTML form is built from the plain report, so both list the same exceptions from
 * outermost to innermost.
 */
using System;
using System.Text;

namespace Intel.FlexServices.Components.Extensions
{
    public static class ExceptionExtensions
    {
        public static string GetMessages(this Exception source)
        {
            var messages = source.Message;

            for (var inner = source.InnerException; inner != null; inner = inner.InnerException)
            {
                // An exception "A" wrapping "B", which wraps "C", gives "A: B: C".
                messages += ": " + inner.Message;
            }

            return messages;
        }
        
        public static string GetStackDetails(this Exception source)
        {
            var stackDetails = new StringBuilder();

            stackDetails.AppendLine(source.Message);
            stackDetails.AppendLine(source.StackTrace);

            for (var inner = source.InnerException; inner != null; inner = inner.InnerException)
            {
                // A dashed line comes before each inner exception's message and trace. A null
                // StackTrace, as on an exception that was never thrown, adds just an empty line.
                stackDetails.AppendLine("----------------------------------------");
                stackDetails.AppendLine(inner.Message);
                stackDetails.AppendLine(inner.StackTrace);
            }

            return stackDetails.ToString();
        }

        public static string GetStackDetailsHtml(this Exception source)
        {
            // The text is HTML-encoded; only CRLF line breaks are converted.
            var result = source.GetStackDetails().HtmlEncode()
                .Replace("\r\n", "<br />");

            return result;
        }
    }
}
