/*
 * Base for consumers that each handle a stretch of an XML stream one reader node at a time. A
 * consumer queues the objects it builds, and the parser drains that queue after every HandleNode
 * call. To hand nested content to another consumer, a subclass sets SubConsumer. The parser takes
 * it once and runs it until it reports IsFinished. Dispose throws if queued objects were never
 * collected.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace CALLABEX.IS.Janus.XMLHandling
{
    public abstract class XMLConsumer : IDisposable
    {
        #region Object mangement
        /// <summary>
        /// Cleared by TakeSubConsumer, so each handed-off consumer is taken by the parser exactly
        /// once.
        /// </summary>
        private XMLConsumer _subConsumer;
        private bool _isFinished;
        protected XMLConsumer()
        {
        }

        public bool IsFinished
        {
            get
            {
                return _isFinished;
            }
            protected set
            {
                _isFinished = value;
            }
        }

        /// <summary>
        /// The result tells the parser whether to advance the reader afterwards; false makes the
        /// same node arrive again on the next call.
        /// </summary>
        public abstract bool HandleNode(XmlReader reader);

        #endregion
        #region Completed Object management

        private Queue<object> _completedObjects = new Queue<object>();

        public bool HasObjectsToDispatch
        {
            get
            {
                return _completedObjects.Count > 0;
            }
        }
        public XMLConsumer TakeSubConsumer()
        {
            XMLConsumer t= _subConsumer;
            _subConsumer = null;
            return t;
        }

        protected XMLConsumer SubConsumer
        {
            get
            {
                return _subConsumer;
            }
            set
            {
                _subConsumer = value;
            }
        }
        #endregion
        #region LC stuff
        protected static string GetAttributeValue(XmlReader reader, string sAttribute)
        {
            return reader.GetAttribute(sAttribute);
        }
        /// <summary>
        /// Null results are dropped, so the queue never holds null and GetNextCompletedObject's
        /// null return always means empty.
        /// </summary>
        protected void AddCompletedObject(object newObject)
        {
            if(newObject == null)
            {
                return;
            }
            _completedObjects.Enqueue(newObject);
       }
        #endregion

        public object GetNextCompletedObject()
        {
            if (_completedObjects.Count == 0)
            {
                return null;
            }
            return _completedObjects.Dequeue();
        }

        #region IDisposable Members

        /// <summary>
        /// Throwing here means a consumer disposed with undrained output fails loudly instead of
        /// losing objects.
        /// </summary>
        public void Dispose()
        {
            if (HasObjectsToDispatch)
            {
                throw new Exception("An XML consumer has created at least one output object that has been discarded");
            }
        }

        #endregion
    }

}
