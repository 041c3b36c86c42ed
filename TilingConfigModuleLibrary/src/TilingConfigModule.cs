/*
 * Keeps tile edge positions in an XML file whose folder is read from a registry string, and a
 * tiling on/off flag directly in the registry. Every edge getter reloads the file into the fields
 * before reading one. Every edge setter reloads, changes one field and rewrites the whole file.
 * The fields act only as a scratch copy between those steps.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Win32;
using ConfigModuleUtilsLibrary.Registry;
using Unity;

namespace TilingConfigModuleLibrary
{
    public class TilingConfigModule
    {
        /// <summary>
        /// Edges are held relative to zero: the file stores each field plus 0.5, so a stored top of
        /// "1.0" loads as 0.5.
        /// </summary>
        private double top, left, bottom, right;

        /// <summary>
        /// Unity fills this in; it must be set before any member is used, because every path reads
        /// the registry.
        /// </summary>
        [Dependency]
        public RegistryParseDecorator Registry { get; set; }

        public double Top {
            get { return LoadValue( () => top ); }
            // Only this edge is assigned before saving; the other three are written from their
            // current field values, which are refreshed from the file first.
            set { LoadXml(); top = value; SaveXml(); }
        }

        public double Left
        {
            get { return LoadValue(() => left); }
            set { LoadXml(); left = value; SaveXml(); }
        }

        public double Right
        {
            get { return LoadValue(() => right); }
            set { LoadXml(); right = value; SaveXml(); }
        }

        public double Bottom
        {
            get { return LoadValue(() => bottom); }
            set { LoadXml(); bottom = value; SaveXml(); }
        }
        

        /// <summary>
        /// Unlike the edges, this flag never touches the XML file; the read passes false as its
        /// fallback.
        /// </summary>
        public bool Enabled
        {
            get { return GetEnabled(); }
            set { SetEnabled(value); }
        }

        //sets whether or not tiling is enabled
        private void SetEnabled( Boolean value )
        {
            Registry.WriteBooleanValue( RegistryHive.LocalMachine, "\\SOFTWARE\\Inspiration Matters\\NordaVo\\Player\\Default\\Options\\Tiling", value );
        }

        //retrieve whether or not tiling is enabled
        private Boolean GetEnabled()
        {
            return Registry.ReadBooleanValue( RegistryHive.LocalMachine, "\\SOFTWARE\\Inspiration Matters\\NordaVo\\Player\\Default\\Options\\Tiling", false );
        }

        private void LoadXml()
        {
            String playerConfigLocation = PlayerConfigPath();

            XElement playerConfig;
            // An empty path or a missing file gives a unit square centred on zero, which saves as
            // top 1, bottom 0, left 0, right 1.
            if( playerConfigLocation != String.Empty && File.Exists( playerConfigLocation ) )
            {
                playerConfig = XElement.Load( playerConfigLocation );

                try
                {
                    // Each edge comes from the first tilePos element found, with 0.5 subtracted
                    // and the result rounded to three places, so "0.75" becomes 0.25.
                    top = Math.Round( Convert.ToDouble( playerConfig.Descendants( "tilePos" ).Attributes( "top" ).ToArray()[0].Value ) - 0.5, 3 );
                    left = Math.Round( Convert.ToDouble( playerConfig.Descendants( "tilePos" ).Attributes( "left" ).ToArray()[0].Value ) - 0.5, 3 );
                    bottom = Math.Round( Convert.ToDouble( playerConfig.Descendants( "tilePos" ).Attributes( "bottom" ).ToArray()[0].Value ) - 0.5, 3 );
                    right = Math.Round( Convert.ToDouble( playerConfig.Descendants( "tilePos" ).Attributes( "right" ).ToArray()[0].Value ) - 0.5, 3 );
                }
                catch( NullReferenceException )
                {
                   //Do nothing
                }
            }
            else
            {
                top = 0.5;
                bottom = -0.5;
                left = -0.5;
                right = 0.5;
            }
        }

        private void SaveXml()
        {
            // The document is rebuilt from scratch on each save, so anything else in an existing
            // file is replaced. Only the four tilePos values vary; everything else is constant.
            XElement playerConfig = new XElement("playerConfig", new XAttribute("version", "1.0"),
                    new XElement("tileBoundary", new XAttribute("width", "1.0"), new XAttribute("height", "1.0")),
                    new XElement("channel", new XAttribute("name", "0"), 
                        new XElement("data", new XElement("defaultFilename", new XAttribute("filename", "default.itm")),
                            new XElement("tilePos", new XAttribute("top", Math.Round( (top + 0.5), 3 ).ToString()),
                                new XAttribute("left", Math.Round( (left + 0.5), 3 ).ToString()),
                                new XAttribute("right", Math.Round( (right + 0.5), 3 ).ToString()),
                                new XAttribute("bottom", Math.Round( (bottom + 0.5), 3 ).ToString())))));

            String playerConfigLocation = PlayerConfigPath();

            // Without a configured folder nothing is written. The new edge then survives only
            // until the next load resets the fields to the defaults.
            if (playerConfigLocation != String.Empty)
            {
                playerConfig.Save(playerConfigLocation);
            }
        }

        private String PlayerConfigPath()
        {
            String path = String.Empty;
            // Getters call this too, so even reading an edge may create the configured folder.
            String playerConfigFolder = Registry.ReadStringValue(
                            RegistryHive.LocalMachine,
                            "\\SOFTWARE\\Inspiration Matters\\NordaVo\\Player\\Default\\Paths\\Config", "" );

            if (playerConfigFolder != String.Empty)
            {
                if (!Directory.Exists(playerConfigFolder))
                {
                    Directory.CreateDirectory( playerConfigFolder );
                }

                path = Path.Combine( playerConfigFolder, "PlayerConfig.xml" );
            }

            return path;
        }

        /// <summary>
        /// The lambda reads the field only after LoadXml has refreshed it; passing the field's
        /// value directly would return the stale copy.
        /// </summary>
        private double LoadValue( Func<double> valueToLoad )
        {
            LoadXml();
            return valueToLoad();
        }

    }
}
