/*
 * Runs a stack of XMLConsumers over one XmlReader and forwards their completed objects to an
 * optional destination. Parse gives each node to the current consumer and drains its queue. If the
 * consumer has finished, Parse returns to its parent. If the consumer has offered a sub-consumer,
 * Parse pushes the consumer and switches to the sub-consumer. Parsing stops at end of input or
 * when the outermost consumer finishes.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;

namespace CALLABEX.IS.Janus.XMLHandling
{
    public class XMLParser : IDisposable
    {

        private XMLConsumer _initialConsumer;
        private IParsedXMLDestination _destination;
        private Stream _inputStream;
        private XmlReader _reader;
        /// <summary>
        /// Parents of the current consumer, innermost on top; rebuilt empty at the start of each
        /// Parse.
        /// </summary>
        internal Stack<XMLConsumer> _targets;

        public XMLParser(Stream inputStream, XMLConsumer initialConsumer, IParsedXMLDestination destination)
        {
            if (initialConsumer == null)
            {
                throw new Exception("Must have an initial consumer");
            }
            _inputStream = inputStream;
            // The reader is created once here, so the stream can only be parsed in a single pass.
            _reader = XmlReader.Create(inputStream);
            _initialConsumer = initialConsumer;
            _destination = destination;
        }
        public void Parse()
        {
            try
            {
                XMLConsumer currentTarget = _initialConsumer;
                _targets = new Stack<XMLConsumer>();
                if (_destination != null)
                {
                    _destination.Start();
                }
                while (!_reader.EOF)
                {
                    // Example: a parent sees a module element, sets SubConsumer and returns true.
                    // The parser pushes the parent and forces bRead false, so the child receives
                    // that same module element.
                    bool bRead = currentTarget.HandleNode(_reader);
                    //Dispense completed objects
                    while (currentTarget.HasObjectsToDispatch)
                    {
                        AddObject(currentTarget.GetNextCompletedObject());
                    }
                    // Finished is checked first; a finished consumer still holding a sub-consumer
                    // makes DealWithTargetFinished throw.
                    if (currentTarget.IsFinished)
                    {
                        if (!DealWithTargetFinished(ref currentTarget))
                        {
                            break;
                        }
                    }
                    else
                    {
                        XMLConsumer subConsumer = currentTarget.TakeSubConsumer();
                        if (subConsumer != null)
                        {
                            bRead = false;
                            _targets.Push(currentTarget);
                            currentTarget = subConsumer;
                        }
                    }
                    // After a child finishes and its parent resumes, this still uses the child's
                    // return value.
                    if (bRead)
                    {
                        _reader.Read();
                    }
                }
                // Reaching end of input with parents still stacked means some nested consumer
                // never reported finished.
                if (_targets.Count != 0)
                {
                    throw new Exception("No more XML content and incomplete targets");
                }
                while (currentTarget.HasObjectsToDispatch)
                {
                    AddObject(currentTarget.GetNextCompletedObject());
                }
                currentTarget.Dispose();
                if (_destination != null)
                {
                    _destination.Finish();
                }

            }
            catch(Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Returns false for the outermost consumer, which ends Parse without disposing it here.
        /// Otherwise it disposes the child and restores its parent.
        /// </summary>
        private bool DealWithTargetFinished(ref XMLConsumer target)
        {
            if (target.TakeSubConsumer() != null)
            {
                throw new Exception("A target has finished with a missing subconsumer");
            }

            if (_targets.Count == 0)
            {
                //return control back to the caller
                return false;
            }
            target.Dispose();
            target = _targets.Pop();
            return true;
        }
        /// <summary>
        /// With no destination, completed objects are discarded.
        /// </summary>
        private void AddObject(object newObject)
        {
            if (_destination != null)
            {
                _destination.AddObject(newObject);
            }
        }
        #region IDisposable Members

        /// <summary>
        /// Closes both reader and stream; call only once Parse has returned.
        /// </summary>
        public void Dispose()
        {
            _reader.Close();
            _inputStream.Close();
        }


        #endregion
    }

}
