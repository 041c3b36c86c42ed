/*
 * Contract shared by sensor types: Populate configures a sensor from XML attributes and a default
 * check-interval string and reports success as a bool. AddThreshold appends threshold settings
 * read from XML to RmsThresholds. Poll, CurrentValue and LastValueToCross expose sampled values.
 */
namespace HmsModule
{
    using System;
    using System.Collections.Generic;
    using System.Xml;

    public interface IRmsSensorParam
    {
        string RmsName { get; set; }

        string RmsKey { get; set; }

        string RmsUnit { get; set; }

        string Description { get; set; }

        bool GetEnabled();

        TimeSpan GetCheckInterval();

        bool Populate(XmlAttributeCollection attribs, string defaultCheckInterval);

        void AddThreshold(XmlAttributeCollection threshAttribs);

        void Poll();

        object LastValueToCross { get; set; }

        object CurrentValue();

        string RmsParamType { get; set; }

        List<RmsThreshold> RmsThresholds { get; set; }

        bool PlayerAsset();
    }
}
