/*
 * Declares saving and loading a graph file, with overloads that take no name or an explicit file
 * name.
 */
using System.Xml.Serialization;

using DirectShowLib;
using LanneLor.TV.DBA;

namespace LanneLor.TV
{
    public interface IGraphFileHelper
    {
        void SaveGraphFile();
        void SaveGraphFile(string fileName);
        void LoadGraphFile();
        void LoadGraphFile(string fileName);
    }
}
