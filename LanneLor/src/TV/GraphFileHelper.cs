/*
 * Saves the filter graph held by the given IGraphBuilder to a .grf file, or loads one into it,
 * through FilterGraphTools. The parameterless overloads ask for a file name with a Windows Forms
 * dialog and pass it to the overloads that take a name; cancelling the dialog does nothing. Both
 * named overloads throw PelriVoException when the graph builder is null.
 */
using DirectShowLib;
using System.Windows.Forms;
using DirectShowLib.Utils;

namespace LanneLor.TV
{
    /// <summary>
    /// Class for saving and loading graph to graph edit
    /// </summary>
    public sealed class GraphFileHelper : IGraphFileHelper
    {
        /// <summary>
        /// Set only by the constructor; if null, saving or loading throws once a file name is
        /// given.
        /// </summary>
        private IGraphBuilder _graphBuilder = null;

        public GraphFileHelper(IGraphBuilder graphBuilder)
        {
            _graphBuilder = graphBuilder;
        }

        /// <summary>
        /// Save current graph to GRF
        /// </summary>
        public void SaveGraphFile()
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.InitialDirectory = @"c:\";
            saveFileDialog.Filter = @"Directx Graph Files (*.grf)|*.grf|All files (*.*)|*.*";
            // FilterIndex is 1-based, so 2 preselects "All files (*.*)" rather than the .grf
            // filter.
            saveFileDialog.FilterIndex = 2;
            // RestoreDirectory puts the process's current directory back after the dialog closes.
            saveFileDialog.RestoreDirectory = true;
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                SaveGraphFile(saveFileDialog.FileName);
            }
        }

        /// <summary>
        /// Save current graph to GRF
        /// </summary>
        /// <param name="fileName">GRF Filename</param>
        public void SaveGraphFile(string fileName)
        {
            if (_graphBuilder != null)
            {
                FilterGraphTools.SaveGraphFile(_graphBuilder, fileName);
            }
            else
            {
                throw new PelriVoException("SaveGraphFile : GraphBuilder not Initialized!");
            }
        }

        /// <summary>
        /// Load Graph file
        /// </summary>
        public void LoadGraphFile()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.InitialDirectory = @"c:\";
            openFileDialog.Filter = @"Directx Graph Files (*.grf)|*.grf|All files (*.*)|*.*";
            // As in the save dialog, "All files (*.*)" is preselected.
            openFileDialog.FilterIndex = 2;
            openFileDialog.RestoreDirectory = true;
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                LoadGraphFile(openFileDialog.FileName);
            }
        }

        /// <summary>
        /// Load graph file
        /// </summary>
        public void LoadGraphFile(string fileName)
        {
            if (_graphBuilder != null)
            {
                FilterGraphTools.LoadGraphFile(_graphBuilder, fileName);
            }
            else
            {
                throw new PelriVoException("LoadGraphFile : GraphBuilder not Initialized!");
            }
        }

    }

}
