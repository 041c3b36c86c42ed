/*
 * Appends entries to an XML log file kept per pair of UpdateId and IpAddress, loading the file if
 * it exists and otherwise starting a document with a Log root and an empty UpdateTasks element.
 * Each ProcessRecord call either adds a new UpdateTask, returning its generated GUID, or adds an
 * Event, placed under a task's Events element or nested under an earlier Action event. An Action
 * event returns its own generated ID, which a later call can pass as ActionId to nest further
 * events beneath it. The document sits in a field rebuilt on every call, so InitializeXmlDocument
 * must run before any helper reads xmlDoc, and the whole document is saved back at the end.
 */
using System;
using System.Collections.Generic;
using System.Management.Automation;
using System.Xml;
using System.IO;

namespace Updater.PsUtils.AddCallabexLog
{
    [Cmdlet(VerbsCommon.Add, "CallabexLog")]
    public class AddCallabexLogCommand : Cmdlet
    {
        // With no drive letters (Linux) the folder is kept under the home folder.
        private static readonly string LogFolder = Path.DirectorySeparatorChar == '/'
            ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Data/Updater/Logs")
            : @"C:\Data\Updater\Logs";
        private string logPath;
        /// <summary>
        /// Only assigned when one of the two branches in ProcessRecord runs, so a call that takes
        /// neither branch leaves the previous call's value here, and it is written again.
        /// </summary>
        private object resultObject;
        private XmlDocument xmlDoc;

        #region Input parameters

        [Parameter]
        public string Action { get; set; }

        [Parameter]
        public string ActionId { get; set; }

        [Parameter]
        public string Actual { get; set; }

        [Parameter]
        public string AssertIsTrue { get; set; }

        [Parameter]
        public string Exception { get; set; }

        [Parameter]
        public string Expected { get; set; }

        [Parameter]
        public string IpAddress { get; set; }

        [Parameter]
        public string Message { get; set; }

        [Parameter]
        public string UpdateId { get; set; }

        [Parameter]
        public string UpdateTask { get; set; }

        [Parameter]
        public string UpdateTaskId { get; set; }

        #endregion

        #region Output parameters

        /// <summary>
        /// When true, the result is only kept in ResultObject and not written to the pipeline, for
        /// callers that run the command through Process.
        /// </summary>
        public bool IgnoreWriteObject { get; set; }

        public object ResultObject
        {
            get { return resultObject; }
        }

        #endregion

        public AddCallabexLogCommand()
            : base()
        {
            IgnoreWriteObject = false;
        }

        /// <summary>
        /// Lets code outside PowerShell run the command directly and then read ResultObject.
        /// </summary>
        public void Process()
        {
            ProcessRecord();
        }

        protected override void ProcessRecord()
        {
            logPath = Path.Combine(LogFolder, UpdateId + "-" + IpAddress + ".xml");

            CheckLogFolder();

            InitializeXmlDocument(logPath);

            XmlNode updateTasks = GetUpdateTasksNode();
            // A task name takes precedence: if UpdateTask is set, any event parameters given in
            // the same call are ignored.
            if (!string.IsNullOrEmpty(UpdateTask))
            {
                resultObject = AddUpdateTask(updateTasks);
            }
            else if (!string.IsNullOrEmpty(UpdateTaskId) || !string.IsNullOrEmpty(ActionId))
            {
                resultObject = AddEvent();
            }

            if (resultObject != null && !IgnoreWriteObject)
            {
                WriteObject(resultObject);
            }

            // Saved on every call, even when no element was added, which writes out a freshly
            // created skeleton.
            xmlDoc.Save(logPath);
        }

        private object AddEvent()
        {
            object resultObj = null;


            // The kind comes from the first non-empty parameter in GetEventKind's order; Undefined
            // means no event is written and null is returned.
            LogEventKind kind = GetEventKind();
            if (kind != LogEventKind.Undefined)
            {
                // ActionId wins over UpdateTaskId; if no node matches, root is null and the call
                // adds nothing.
                XmlNode root = !string.IsNullOrEmpty(ActionId) ? GetActionNode() : GetEventsNode();

                if (root != null)
                {
                    XmlAttribute[] attributes = GetEventAttributes(kind);
                    if (kind == LogEventKind.Action)
                    {
                        // The generated ID is the last attribute in the Action array, so it
                        // becomes the result handed back to the caller.
                        resultObj = attributes[attributes.Length - 1].Value;
                    }

                    XmlElement eventElement = xmlDoc.CreateElement("Event");
                    eventElement.SetAttribute("Type", kind.ToString());

                    // The "s" format gives local time as yyyy-MM-ddTHH:mm:ss with no offset.
                    eventElement.SetAttribute("DateTime", DateTime.Now.ToString("s"));
                    foreach (XmlAttribute attr in attributes) eventElement.Attributes.Append(attr);
                    root.AppendChild(eventElement);
                }
            }

            return resultObj;
        }

        private object AddUpdateTask(XmlNode updateTasks)
        {
            // Create a UpdateTask element
            string updateTaskId = System.Guid.NewGuid().ToString();
            XmlElement updateTask = xmlDoc.CreateElement("UpdateTask");
            updateTask.SetAttribute("Name", UpdateTask);
            updateTask.SetAttribute("ID", updateTaskId);

            // Create an Events element for the tasks
            XmlElement events = xmlDoc.CreateElement("Events");
            // Events is the task's first child, which GetEventsNode relies on by taking
            // ChildNodes[0].
            updateTask.AppendChild(events);

            // Add updateTask element to the tasks
            updateTasks.AppendChild(updateTask);

            return updateTaskId;
        }

        private static void CheckLogFolder()
        {
            // Check existence of log folder
            if (Directory.Exists(LogFolder) == false)
            {
                // Create folder
                try
                {
                    Directory.CreateDirectory(LogFolder);
                }
                catch (System.Exception)
                {
                    // A failure to create the folder is swallowed; a file at a fixed path receives
                    // one empty line instead.
                    using (StreamWriter w = new StreamWriter(@"C:\Dir.txt"))
                    {
                        w.WriteLine();
                    }
                }
            }
        }

        private XmlAttribute CreateAttribute(string name, string value)
        {
            // Attributes are created by xmlDoc so they can be appended to elements of the same
            // document.
            XmlAttribute attribute = xmlDoc.CreateAttribute(name);
            attribute.Value = value;
            return attribute;
        }

        /// <summary>Get node for the action event with the id given in ActionId.</summary>
        /// <returns>Node</returns>
        private XmlNode GetActionNode()
        {
            XmlNode actionNode = null;

            // Walks every node in document order, stopping at the first Event whose Type is
            // "Action" and whose ID equals ActionId; UpdateTask elements carry an ID but no Type,
            // so they never match.
            IEnumerable<XmlNode> eventNodes = GetDocumentNodes();            
            foreach (XmlNode node in eventNodes)
            {
                // Text and other nodes with no attributes are skipped here.
                if (node.Attributes != null)
                {
                    XmlNode type = node.Attributes.GetNamedItem("Type");
                    XmlNode id = node.Attributes.GetNamedItem("ID");
                    if (type != null && id != null)
                    {
                        if (type.Value == LogEventKind.Action.ToString() && id.Value == ActionId)
                        {
                            actionNode = node;
                            break;
                        }
                    }
                }
            }
            return actionNode;
        }

        private IEnumerable<XmlNode> GetDocumentNodes()
        {
            List<XmlNode> nodes = new List<XmlNode>();
            GetDocumentNodesRecurse(xmlDoc.DocumentElement, nodes);

            return nodes;
        }

        /// <summary>
        /// Depth-first pre-order: the node itself is added before its children, so the document
        /// element comes first.
        /// </summary>
        private static void GetDocumentNodesRecurse(XmlNode node, List<XmlNode> nodes)
        {
            nodes.Add(node);
            foreach (XmlNode child in node.ChildNodes)
            {
                GetDocumentNodesRecurse(child, nodes);
            }
        }

        private XmlAttribute[] GetEventAttributes(LogEventKind eventKind)
        {
            switch (eventKind)
            {
                case LogEventKind.Action:
                    // The new GUID lets later calls nest events under this action through
                    // ActionId.
                    return new XmlAttribute[2]
                            {
                                CreateAttribute("Action", Action),
                                CreateAttribute("ID", System.Guid.NewGuid().ToString())
                            };
                case LogEventKind.Exception:
                    return new XmlAttribute[1]
                            {
                                CreateAttribute("Exception", Exception)
                            };
                case LogEventKind.Message:
                    return new XmlAttribute[1]
                            {
                                CreateAttribute("Message", Message)
                            };
                case LogEventKind.Assertion:
                    // With AssertIsTrue set, Actual is stored under "Result" and Expected is not
                    // written; otherwise the Expected and Actual pair is stored.
                    if (!string.IsNullOrEmpty(AssertIsTrue))
                    {
                        return new XmlAttribute[2]
                                {
                                    CreateAttribute("AssertIsTrue", AssertIsTrue),
                                    CreateAttribute("Result", Actual)
                                };
                    }
                    else
                    {
                        return new XmlAttribute[2]
                                {
                                    CreateAttribute("Expected", Expected),
                                    CreateAttribute("Actual", Actual)
                                };
                    }
                default:
                    // Reached only for Undefined, which AddEvent filters out before calling.
                    return new XmlAttribute[0];
            }
        }

        private LogEventKind GetEventKind()
        {
            if (!string.IsNullOrEmpty(Action))
            {
                return LogEventKind.Action;
            }
            else if (!string.IsNullOrEmpty(Exception))
            {
                return LogEventKind.Exception;
            }
            else if (!string.IsNullOrEmpty(Message))
            {
                return LogEventKind.Message;
            }
            else if (!(string.IsNullOrEmpty(Expected) || string.IsNullOrEmpty(Actual)) || !string.IsNullOrEmpty(AssertIsTrue))
            {
                return LogEventKind.Assertion;
            }
            return LogEventKind.Undefined;
        }

        private XmlNode GetEventsNode()
        {
            XmlNode eventsNode = null;

            // Searches the whole document for UpdateTask elements by ID, not only the direct
            // children of UpdateTasks.
            XmlNodeList updateTaskNodes = xmlDoc.GetElementsByTagName("UpdateTask");
            foreach (XmlNode updateTaskNode in updateTaskNodes)
            {
                XmlAttributeCollection attr = updateTaskNode.Attributes;
                if (attr != null)
                {
                    XmlNode id = attr.GetNamedItem("ID");
                    if (id != null)
                    {
                        if (id.Value == UpdateTaskId)
                        {
                            // A matching task with no children does not end the search; the loop
                            // goes on to later tasks, and null is returned if none qualifies.
                            if (updateTaskNode.ChildNodes.Count > 0)
                            {
                                eventsNode = updateTaskNode.ChildNodes[0];
                                break;
                            }
                        }
                    }
                }
            }

            return eventsNode;
        }

        private XmlNode GetUpdateTasksNode()
        {
            XmlNode updateTasksNode = null;
            // Takes the first UpdateTasks element anywhere in the document, or null when the
            // loaded file has none.
            XmlNodeList nodes = xmlDoc.GetElementsByTagName("UpdateTasks");
            if (nodes.Count > 0)
            {
                updateTasksNode = nodes.Item(0);
            }
            return updateTasksNode;
        }

        private void InitializeXmlDocument(string logPath)
        {
            if (System.IO.File.Exists(logPath))
            {
                xmlDoc = new XmlDocument();
                // With no resolver, loading does not fetch external DTDs or entities referenced by
                // the file.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(logPath);
            }
            else
            {
                xmlDoc = new XmlDocument();

                // Create the XML declaration
                XmlDeclaration xmlDeclaration = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", "yes");
                xmlDoc.AppendChild(xmlDeclaration);

                // Construct Log element
                XmlElement logElement = xmlDoc.CreateElement("Log");
                // The root records the same two values that form the file name.
                logElement.SetAttribute("UpdateID", UpdateId);
                logElement.SetAttribute("IPAddress", IpAddress);
                xmlDoc.AppendChild(logElement);

                // Create an UpdateTasks element
                XmlElement updateTasks = xmlDoc.CreateElement("UpdateTasks");
                logElement.AppendChild(updateTasks);
            }
        }
    }
}
