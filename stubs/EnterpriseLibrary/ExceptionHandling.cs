// Stand-in for the Enterprise Library exception handling block
// (Microsoft.Practices.EnterpriseLibrary.ExceptionHandling): named policies read from the
// application configuration, and the text exception formatter. Written from the callers.
using System;
using System.Collections;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Text;

namespace Microsoft.Practices.EnterpriseLibrary.ExceptionHandling
{
    public enum PostHandlingAction
    {
        /// <summary>The exception is handled; the caller need not rethrow.</summary>
        None,
        /// <summary>The caller is told to rethrow.</summary>
        NotifyRethrow,
    }

    /// <summary>
    /// Applies a named policy of the "exceptionHandling" configuration section: the exception is
    /// appended to the policy's log file (if any) and the result tells whether the caller should
    /// rethrow. A policy that is not configured recommends a rethrow and does nothing else.
    /// </summary>
    public static class ExceptionPolicy
    {
        public static bool HandleException(Exception exceptionToHandle, string policyName)
        {
            if (exceptionToHandle == null)
                throw new ArgumentNullException(nameof(exceptionToHandle));
            var settings = ConfigurationManager.GetSection(Configuration.ExceptionHandlingSettings.SectionName) as Configuration.ExceptionHandlingSettings;
            Configuration.ExceptionPolicyData policy = settings?.ExceptionPolicies[policyName];
            if (policy == null)
                return true;
            if (!string.IsNullOrEmpty(policy.LogFile))
            {
                string path = Environment.ExpandEnvironmentVariables(policy.LogFile);
                string dir = Path.GetDirectoryName(path);
                if (!string.IsNullOrEmpty(dir))
                    Directory.CreateDirectory(dir);
                using (var writer = new StreamWriter(path, true, Encoding.UTF8))
                {
                    writer.WriteLine("Policy: " + policyName);
                    new TextExceptionFormatter(writer, exceptionToHandle).Format();
                    writer.WriteLine();
                }
            }
            return policy.PostHandlingAction == PostHandlingAction.NotifyRethrow;
        }
    }

    /// <summary>Writes an exception, its properties, data and inner exceptions as text.</summary>
    public class TextExceptionFormatter
    {
        int _indent;

        public TextExceptionFormatter(TextWriter writer, Exception exception)
        {
            Writer = writer ?? throw new ArgumentNullException(nameof(writer));
            Exception = exception ?? throw new ArgumentNullException(nameof(exception));
        }

        public TextWriter Writer { get; }
        public Exception Exception { get; }

        public virtual void Format()
        {
            WriteDescription();
            WriteDateTime(DateTime.UtcNow);
            WriteException(Exception, null);
        }

        protected virtual void WriteException(Exception exception, Exception outerException)
        {
            if (outerException != null)
            {
                _indent++;
                WriteLine("Inner Exception");
                WriteLine("---------------");
            }
            WriteExceptionType(exception.GetType());
            WriteMessage(exception.Message);
            WriteSource(exception.Source);
            WriteHelpLink(exception.HelpLink);
            WriteData(exception.Data);
            WriteStackTrace(exception.StackTrace);
            if (exception.InnerException != null)
                WriteException(exception.InnerException, exception);
            if (outerException != null)
                _indent--;
        }

        protected virtual void WriteDescription()
        {
            WriteLine("An exception of type '" + Exception.GetType().FullName + "' occurred and was caught.");
            WriteLine("----------------------------------------------------------------------------------");
        }

        protected virtual void WriteDateTime(DateTime utcNow)
        {
            WriteLine(utcNow.ToLocalTime().ToString("G", System.Globalization.CultureInfo.InvariantCulture));
        }

        protected virtual void WriteExceptionType(Type exceptionType)
        {
            WriteLine("Type : " + exceptionType.AssemblyQualifiedName);
        }

        protected virtual void WriteMessage(string message)
        {
            WriteLine("Message : " + message);
        }

        protected virtual void WriteSource(string source)
        {
            WriteLine("Source : " + source);
        }

        protected virtual void WriteHelpLink(string helpLink)
        {
            WriteLine("Help link : " + helpLink);
        }

        protected virtual void WriteData(IDictionary data)
        {
            if (data == null || data.Count == 0)
                return;
            WriteLine("Data :");
            foreach (DictionaryEntry entry in data)
                WriteLine("  " + entry.Key + " : " + entry.Value);
        }

        protected virtual void WriteStackTrace(string stackTrace)
        {
            WriteLine("Stack Trace :");
            WriteLine(string.IsNullOrEmpty(stackTrace) ? "The stack trace is unavailable." : stackTrace);
        }

        protected void WriteLine(string text)
        {
            string pad = new string('\t', _indent);
            foreach (string line in (text ?? string.Empty).Split('\n'))
                Writer.WriteLine(pad + line.TrimEnd('\r'));
        }
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.Configuration
{
    /// <summary>
    /// The "exceptionHandling" section:
    /// &lt;exceptionHandling&gt;&lt;exceptionPolicies&gt;&lt;add name="Warn Policy" postHandlingAction="None" logFile="..." /&gt;&lt;/exceptionPolicies&gt;&lt;/exceptionHandling&gt;
    /// </summary>
    public class ExceptionHandlingSettings : ConfigurationSection
    {
        public const string SectionName = "exceptionHandling";

        [ConfigurationProperty("exceptionPolicies")]
        [ConfigurationCollection(typeof(ExceptionPolicyData))]
        public ExceptionPolicyCollection ExceptionPolicies => (ExceptionPolicyCollection)base["exceptionPolicies"];
    }

    public class ExceptionPolicyCollection : ConfigurationElementCollection
    {
        public new ExceptionPolicyData this[string name] => (ExceptionPolicyData)BaseGet(name);

        protected override ConfigurationElement CreateNewElement() => new ExceptionPolicyData();

        protected override object GetElementKey(ConfigurationElement element) => ((ExceptionPolicyData)element).Name;
    }

    public class ExceptionPolicyData : ConfigurationElement
    {
        [ConfigurationProperty("name", IsRequired = true, IsKey = true)]
        public string Name => (string)base["name"];

        [ConfigurationProperty("postHandlingAction", DefaultValue = PostHandlingAction.NotifyRethrow)]
        public PostHandlingAction PostHandlingAction => (PostHandlingAction)base["postHandlingAction"];

        /// <summary>File the exceptions are appended to; environment variables are expanded.</summary>
        [ConfigurationProperty("logFile", DefaultValue = "")]
        public string LogFile => (string)base["logFile"];
    }
}
