/*
 * Describes a scanned DVB network as nested value types: a network holds a list of transport
 * streams, and each transport stream holds a list of services. Because these structs hold List and
 * Hashtable references, copying a struct copies only the references, so both copies share and
 * modify the same collections.
 */
using System.Collections;
using System.Collections.Generic;

using DirectShowLib;

namespace LanneLor.TV.DBA
{
    public enum BDADeliverySystem : byte
    {
        NotDefined = 0x00,
        Cable = 0x01,
        Satellite = 0x02,
        Terrestrial = 0x03,
        ATSCCable = 0x04,
        ATSCTer = 0x05
    };

    public struct DVBNetworkInfo2
    {
        public string NetworkName;
        public int ONID;
        public bool NowNext;
        /// <summary>
        /// A default-constructed struct leaves this null, so it must be assigned before streams are
        /// added.
        /// </summary>
        public List<TSStruct> TransportStreams;
    }

    public struct TSStruct
    {
        public int TSID;
        public BDADeliverySystem BDADeliverySystem;
        public object DeliverySystemInfo;
        public List<Service> Services;
    }

    public enum ServiceType : byte
    {
        NotDefined = 0x00,
        DigitalTelevisionService = 0x01,
        DigitalRadioSoundService = 0x02,
        TeletextService = 0x03,
        NVODReferenceService = 0x04,
        NVODTimeShiftedService = 0x05,
        MosaicService = 0x06,
        PALCodedSignal = 0x07,
        SECAMCodedSignal = 0x08,
        DD2MAC = 0x09,
        FMRadio = 0x0A,
        NTSCCoded_Signal = 0x0B,
        DataBroadcastService = 0x0C,
        CommonInterfaceUsage = 0x0D,
        RCSMap = 0x0E,
        RCSFLS = 0x0F,
        DVBMHPService = 0x10
    };

    public struct Service
    {
        public int SID;
        public string ServiceName;
        public ServiceType ServiceType;
        public int LCN;
        public int PMT_PID;
        public bool Scrambled;
        public bool EITPresentFollow;
        public bool EITSchedule;
        /// <summary>
        /// Untyped, so keys and values must be cast when read.
        /// </summary>
        public Hashtable Components;
    }


}
