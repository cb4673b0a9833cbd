// Stand-in for the host framework's modules: it loads COM add-ins and XLL modules into Excel, which
// can't run here. A host connects a module to its application and calls its worksheet functions.
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace AddinExpress.MSO
{
    public delegate void ADXEvents_EventHandler(object sender, EventArgs e);

    public enum ADXOfficeHostApp { ohaExcel }

    /// <summary>
    /// A component of a module: it adds itself to the container it is created with, where the
    /// host finds it through the module's GetContainer().
    /// </summary>
    public class ADXComponent : Component
    {
        public ADXComponent(IContainer container)
        {
            container.Add(this);
        }
    }

    public class ADXModule : Component
    {
        public string AddinName { get; set; }

        public object HostApplication { get; private set; }

        public virtual IContainer GetContainer()
        {
            return null;
        }

        /// <summary>
        /// Called by the host when it loads the module.
        /// </summary>
        public virtual void Connect(object hostApplication)
        {
            HostApplication = hostApplication;
        }
    }

    public class ADXAddinModule : ADXModule
    {
        private readonly List<ADXOlFolderPage> _folderPages = new List<ADXOlFolderPage>();

        public string Description { get; set; }
        public string Namespace { get; set; }
        public ADXOfficeHostApp SupportedApps { get; set; }
        public List<ADXOlFolderPage> FolderPages { get { return _folderPages; } }

        public event ADXEvents_EventHandler AddinInitialize;

        // No COM here: registering with Excel is the real framework's part.
        public static void ADXRegister(Type t) { }
        public static void ADXUnregister(Type t) { }

        public virtual void UninstallControls() { }

        public override void Connect(object hostApplication)
        {
            base.Connect(hostApplication);
            if (AddinInitialize != null)
                AddinInitialize(this, EventArgs.Empty);
        }
    }

    public class ADXXLLModule : ADXModule
    {
        public static ADXXLLModule CurrentInstance { get; private set; }

        // No COM here: registering with Excel is the real framework's part.
        public static void RegisterXLLInternal(Type t) { }
        public static void UnregisterXLLInternal(Type t) { }

        public override void Connect(object hostApplication)
        {
            base.Connect(hostApplication);
            CurrentInstance = this;
        }

        /// <summary>
        /// Calls the worksheet function whose descriptor has this FunctionName: the static method of
        /// that name in the module's nested XLLContainer class, with the arguments converted to its
        /// parameter types. What the function throws is thrown here.
        /// </summary>
        public object CallWorksheetFunction(string functionName, params object[] arguments)
        {
            foreach (IComponent component in GetContainer().Components)
            {
                ADXExcelFunctionDescriptor function = component as ADXExcelFunctionDescriptor;
                if (function == null || function.FunctionName != functionName)
                    continue;
                Type container = GetType().GetNestedType("XLLContainer", BindingFlags.Public | BindingFlags.NonPublic);
                MethodInfo method = container.GetMethod(functionName, BindingFlags.Public | BindingFlags.Static);
                ParameterInfo[] parameters = method.GetParameters();
                object[] values = new object[parameters.Length];
                for (int i = 0; i < values.Length; i++)
                    values[i] = Convert.ChangeType(arguments[i], parameters[i].ParameterType);
                try
                {
                    return method.Invoke(null, values);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
            throw new MissingMethodException("No worksheet function " + functionName);
        }
    }

    public class ADXOlFolderPage : ADXComponent
    {
        public ADXOlFolderPage(IContainer container) : base(container) { }

        public object PageControl { get; set; }
    }
}
