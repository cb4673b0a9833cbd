// Stand-in for the host framework's descriptors of an XLL module's worksheet functions.
using System.Collections.Generic;
using System.ComponentModel;

namespace AddinExpress.MSO
{
    public class ADXExcelFunctionCategory : ADXComponent
    {
        private readonly List<ADXExcelFunctionDescriptor> _functionDescriptors = new List<ADXExcelFunctionDescriptor>();

        public ADXExcelFunctionCategory(IContainer container) : base(container) { }

        public string CategoryName { get; set; }
        public List<ADXExcelFunctionDescriptor> FunctionDescriptors { get { return _functionDescriptors; } }
    }

    public class ADXExcelFunctionDescriptor : ADXComponent
    {
        private readonly List<ADXExcelParameterDescriptor> _parameterDescriptors = new List<ADXExcelParameterDescriptor>();

        public ADXExcelFunctionDescriptor(IContainer container) : base(container) { }

        public string Description { get; set; }
        public string FunctionName { get; set; }
        public string HelpTopicId { get; set; }
        public List<ADXExcelParameterDescriptor> ParameterDescriptors { get { return _parameterDescriptors; } }
    }

    public class ADXExcelParameterDescriptor : ADXComponent
    {
        public ADXExcelParameterDescriptor(IContainer container) : base(container) { }

        public string Description { get; set; }
        public string ParameterName { get; set; }
    }
}
