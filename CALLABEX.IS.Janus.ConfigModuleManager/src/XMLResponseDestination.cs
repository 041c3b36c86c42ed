/*
 * Gathers parsed response pieces in a list and emits them joined together, either to a stream or
 * into a stored string. Start clears the list and puts an XML declaration first. AddObject appends
 * non-null items. Finish writes every item's ToString in order, to the stream if one was given,
 * else into the stored text. GetResponseAsText returns that stored text when there is no stream,
 * and otherwise rebuilds the text from the list.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Schema;
using CALLABEX.IS.Janus.XMLHandling;
#endregion Using Directives

namespace CALLABEX.IS.Janus.ConfigModuleManager
{
     #region XMLResponseDestination class
    public class XMLResponseDestination : IParsedXMLDestination
    {
        #region Member Variables
        private Stream _streamOut;
        /// <summary>
        /// Items are emitted in the order they were added, so the declaration from Start leads.
        /// </summary>
        private List<Object> _listObjects = new List<Object>();

       // if we're not configured with the stream out, then we need to store our results
       // in as a string.
        private string _resultAsText = String.Empty;
        #endregion Member Variables

        #region Constructors
        public XMLResponseDestination(Stream streamOut)
        {
            _streamOut = streamOut;
        }
        #endregion Constructors

        #region Public properties
        public List<Object> Objects
        {
            get { return _listObjects; }
        }

        public string GetResponseAsText()
        {
            // With no stream, this is empty until Finish runs, and after that it holds what Finish
            // last stored.
            if (_streamOut == null)
                return _resultAsText;

            string getResponseAsText = String.Empty;
            foreach (Object item in _listObjects)
            {
                getResponseAsText += item.ToString();
            }
            return getResponseAsText;
        }
        #endregion Public properties

        #region Public methods
        public bool AddObject(Object o)
        {
            // Refusing null, and returning false for it, means every stored item can be turned
            // into text with ToString.
            if (o == null)
                return false;

            _listObjects.Add(o);
            return true;
        }

        public bool Start()
        {
            _listObjects.Clear();
            _listObjects.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            return true;
        }

        public bool Finish()
        {
            if (_streamOut == null)
                return SetResultInTextVariable();

            return StreamResults();               
        }

        private bool SetResultInTextVariable()
        {
            _resultAsText = String.Empty;

            foreach (Object o in _listObjects)
            {
                _resultAsText += o.ToString();
            }

            return true;           
        }

        private bool StreamResults()
        {
            // The writer is flushed but not disposed, so the caller's stream stays open for its
            // owner.
            StreamWriter writer = new StreamWriter(_streamOut);

            foreach (Object o in _listObjects)
            {
                writer.Write(o.ToString());
            }

            writer.Flush();
            return true;
        }

        public void Dispose()
        {
            // Clears only the list; the stream is left to whoever supplied it.
            _listObjects.Clear();
        }
        #endregion Public methods
    }
    #endregion XMLResponseDestination class
    
}
