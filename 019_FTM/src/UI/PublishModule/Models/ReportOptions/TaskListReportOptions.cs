using System;
using System.Linq;
using System.Text;

using FTM.Shared.XmlUtil;
using TaldaTor.Shared.Interfaces;
using FTM.Charting.Shared.Models;
using System.Xml;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
    /// <summary>
    /// Report Options class for the task list report.
    /// </summary>
    public sealed class TaskListReportOptions : BaseReportOptions
    {
        /// <summary>
        /// Completed tasks are excluded by default; owner, category and both dates are included.
        /// </summary>
        private bool _includeCompletedTasks;
        private bool _includeOwner = true;
        private bool _includeCategory = true;
        private bool _includeCreateDate = true;
        private bool _includeDueDate = true;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public TaskListReportOptions()
        {
            chartReportType = ChartReportType.TaskList;

            // Source and timeline font options do not apply to the task list.
            fontOptions.RemoveSourceOptionsForReports();
            fontOptions.RemoveTimelineOptionsForReports();
        }

        /// <summary>
        /// Gets or Sets if you want to Include Completed Tasks
        /// true - Completed tasks will be included in the report
        /// false - Completed tasks will be excluded from the report
        /// </summary>
        public bool IncludeCompletedTasks
        {
            get
            {
                return _includeCompletedTasks;
            }
            set
            {
                lock (lockObject)
                {
                    _includeCompletedTasks = value;
                }
            }
        }

        /// <summary>
        /// Gets or Sets the option to include the task owner information.
        /// true - Include the owner in the report
        /// false - Exclude the owner from the report.
        /// </summary>
        public bool IncludeOwner
        {
            get
            {
                return _includeOwner;
            }
            set
            {
                lock (lockObject)
                {
                    _includeOwner = value;
                }
            }
        }

        /// <summary>
        /// Gets or Sets the option to include the task category information.
        /// true - Include the category in the report
        /// false - Exclude the category from the report
        /// </summary>
        public bool IncludeCategory
        {
            get
            {
                return _includeCategory;
            }
            set
            {
                lock (lockObject)
                {
                    _includeCategory = value;
                }
            }
        }

        /// <summary>
        /// Gets or Sets the option to include the task creation date information.
        /// true - Include the task creation date in the report
        /// false - Exclude the task creation date from the report
        /// </summary>
        public bool IncludeCreateDate
        {
            get
            {
                return _includeCreateDate;
            }
            set
            {
                lock (lockObject)
                {
                    _includeCreateDate = value;
                }
            }
        }

        /// <summary>
        /// Gets or Sets the option to include the task due date information.
        /// true - Include the task due date in the report
        /// false - Exclude the task due date from the report
        /// </summary>
        public bool IncludeDueDate
        {
            get
            {
                return _includeDueDate;
            }
            set
            {
                lock (lockObject)
                {
                    _includeDueDate = value;
                }
            }
        }

        /// <summary>
        /// Get the XML for our report options instance.
        /// </summary>
        /// <returns>XML for our report options instance.</returns>
        public override string GetXml()
        {
            string rtn;
            lock (lockObject)
            {
                StringBuilder xmlItems = new StringBuilder();
                // The {0} format writes each bool as "True" or "False", which bool.Parse in
                // Set(string) reads back.
                xmlItems.AppendFormat("<incCompletedTasks>{0}</incCompletedTasks>", _includeCompletedTasks);
                xmlItems.AppendFormat("<incOwner>{0}</incOwner>", _includeOwner);
                xmlItems.AppendFormat("<incCategory>{0}</incCategory>", _includeCategory);
                xmlItems.AppendFormat("<incCreateDate>{0}</incCreateDate>", _includeCreateDate);
                xmlItems.AppendFormat("<incDueDate>{0}</incDueDate>", _includeDueDate);
                
                rtn = base.GetXml();
                // The task elements are placed before the base end tag; a missing end tag makes
                // IndexOf return -1 and Insert throw.
                rtn = rtn.Insert(rtn.IndexOf(reportOptionsEndTag), xmlItems.ToString());
            }
            return rtn;
        }

        /// <summary>
        /// Sets xml values to the existing instance
        /// </summary>
        /// <param name="source"></param>
        public override void Set(BaseReportOptions source)
        {
            if (source == null)
            {
                return;
            }

            lock (lockObject)
            {
                base.Set(source);

                // Base settings are always copied; task flags only when the source is a task list.
                TaskListReportOptions taskListReportOptions = source as TaskListReportOptions;
                if (taskListReportOptions != null)
                {
                    _includeCompletedTasks = taskListReportOptions.IncludeCompletedTasks;
                    _includeOwner = taskListReportOptions.IncludeOwner;
                    _includeCategory = taskListReportOptions.IncludeCategory;
                    _includeCreateDate = taskListReportOptions.IncludeCreateDate;
                    _includeDueDate = taskListReportOptions.IncludeDueDate;
                }
            }
        }

        /// <summary>
        /// Sets xml values to existing members.
        /// </summary>
        /// <param name="xml">XML to derive settings from.</param>
        public override void Set(string xml)
        {
            if (string.IsNullOrEmpty(xml))
            {
                return;
            }

            lock (lockObject)
            {
                base.Set(xml);

                XmlDocUtil xDoc = new XmlDocUtil(xml);
                XmlNode completedTasksNode = xDoc.GetXMLNode("//incCompletedTasks");

                // Both missing and empty nodes keep the current value; any other non-boolean text
                // makes bool.Parse throw.
                if (completedTasksNode != null && !string.IsNullOrEmpty(completedTasksNode.InnerText))
                {
                    _includeCompletedTasks = bool.Parse(completedTasksNode.InnerText);
                }

                XmlNode includeOwnerNode = xDoc.GetXMLNode("//incOwner");
                if (includeOwnerNode != null && !string.IsNullOrEmpty(includeOwnerNode.InnerText))
                {
                    _includeOwner = bool.Parse(includeOwnerNode.InnerText);
                }

                XmlNode includeCategoryNode = xDoc.GetXMLNode("//incCategory");
                if (includeCategoryNode != null && !string.IsNullOrEmpty(includeCategoryNode.InnerText))
                {
                    _includeCategory = bool.Parse(includeCategoryNode.InnerText);
                }

                XmlNode includeCreateDateNode = xDoc.GetXMLNode("//incCreateDate");
                if (includeCreateDateNode != null && !string.IsNullOrEmpty(includeCreateDateNode.InnerText))
                {
                    _includeCreateDate = bool.Parse(includeCreateDateNode.InnerText);
                }

                XmlNode includeDueDateNode = xDoc.GetXMLNode("//incDueDate");
                if (includeDueDateNode != null && !string.IsNullOrEmpty(includeDueDateNode.InnerText))
                {
                    _includeDueDate = bool.Parse(includeDueDateNode.InnerText);
                }
            }
        }

        /// <summary>
        /// Generates the report title for the task list and gets
        /// set to the headerText of the printed report.
        /// </summary>
        /// <param name="person">
        /// Parameter is ignored for our implementation. No person is used
        /// in the title of the report.
        /// </param>
        /// <returns>PersonReportsResource.PersonReport_E_TaskList</returns>
        public override string GenerateReportTitle(IPerson person)
        {
            // The title is fixed; the person argument is not used.
            return PersonReportsResource.PersonReport_E_TaskList;
        }

        /// <summary>
        /// Makes a clone of the existing instance
        /// </summary>
        /// <returns>A cloned TaskListReportOptions</returns>
        public override object Clone()
        {
            TaskListReportOptions TaskListReportOptions;
            lock (lockObject)
            {
                TaskListReportOptions = new TaskListReportOptions();
                // Set(BaseReportOptions) copies the base settings and all five task flags.
                TaskListReportOptions.Set(this);
            }
            return TaskListReportOptions;
        }
    }
}
