// Stand-in for the missing host framework (Keysight.Ccl): what a SCPI command or query runs.
using System;
using System.Reflection;

namespace Keysight.Ccl.Api.UI.UIAdapters
{
    /// <summary>A method handed the value that may have changed.</summary>
    public delegate void ActionMethods(object value);

    /// <summary>
    /// Runs after a command's arguments are stored: the command method with the current values of
    /// its arguments, then the after method with the values of its own.
    /// </summary>
    public class CommandUIAction
    {
        public CommandUIAction(Delegate commandMethod, Delegate afterMethod, IScpiSetting[] commandArguments, params IScpiSetting[] afterArguments)
        {
            CommandMethod = commandMethod;
            AfterMethod = afterMethod;
            CommandArguments = commandArguments ?? new IScpiSetting[0];
            AfterArguments = afterArguments ?? new IScpiSetting[0];
        }

        public Delegate CommandMethod { get; private set; }

        public Delegate AfterMethod { get; private set; }

        public IScpiSetting[] CommandArguments { get; private set; }

        public IScpiSetting[] AfterArguments { get; private set; }

        public void Execute()
        {
            if (CommandMethod != null)
                UIAction.Invoke(CommandMethod, CommandArguments);
            if (AfterMethod != null)
                UIAction.Invoke(AfterMethod, AfterArguments);
        }
    }

    /// <summary>
    /// Answers a query: the method is called with the current values of the arguments and its
    /// result is the answer, which the response parameter formats. The empty action answers with
    /// the response parameter's own value.
    /// </summary>
    public class QueryUIAction
    {
        public static readonly QueryUIAction Empty = new QueryUIAction(null, null);

        public QueryUIAction(Delegate queryMethod, IScpiSetting result, params IScpiSetting[] arguments)
        {
            QueryMethod = queryMethod;
            Arguments = arguments ?? new IScpiSetting[0];
        }

        public Delegate QueryMethod { get; private set; }

        public IScpiSetting[] Arguments { get; private set; }

        public object Execute()
        {
            return UIAction.Invoke(QueryMethod, Arguments);
        }
    }

    internal static class UIAction
    {
        /// <summary>
        /// Calls the method with one argument per setting: the setting itself where the parameter
        /// takes it, else its value converted to the parameter's type.
        /// </summary>
        internal static object Invoke(Delegate method, IScpiSetting[] settings)
        {
            ParameterInfo[] parameters = method.Method.GetParameters();
            var arguments = new object[parameters.Length];
            for (int i = 0; i < parameters.Length && i < settings.Length; i++)
            {
                Type type = parameters[i].ParameterType;
                IScpiSetting setting = settings[i];
                if (setting == null || (type != typeof(object) && type.IsInstanceOfType(setting)))
                {
                    arguments[i] = setting;
                    continue;
                }
                object value = setting.Value;
                if (value != null && !type.IsInstanceOfType(value))
                    value = type.IsEnum ? Enum.ToObject(type, value) : Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
                arguments[i] = value;
            }
            try
            {
                return method.DynamicInvoke(arguments);
            }
            catch (TargetInvocationException ex)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }
    }
}
