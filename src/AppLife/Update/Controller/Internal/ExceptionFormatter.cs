/*
 * Joins an exception's message with each inner exception's message on its own line, indented two
 * more spaces per level (2, 4, 6…); null yields an empty string.
 */
using System;
using System.Text;

namespace AppLife.Update.Controller.Internal
{
  internal static class ExceptionFormatter
  {
    internal static string Format(Exception ex)
    {
      if (ex == null)
        return string.Empty;

      StringBuilder message = new StringBuilder(ex.Message);
      int indent = 1;
      while (ex != null)
      {
        ex = ex.InnerException;
        if (ex == null)
          break;

        message.AppendLine();
        message.Append(' ', 2 * indent++);
        message.Append(ex.Message);
      }
      return message.ToString();
    }
  }
}
