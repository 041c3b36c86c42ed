using DirectShowLib;

namespace LanneLor.TV.BDA
{
	public class Interfaces
	{
        public Interfaces()
        {

        }
   
        /// <summary>
        /// Interface for retrieving signal statistics.
        /// </summary>
        public interface ISignalStatistics
        {
            /// <summary>
            /// returns True if a signal is present
            /// </summary>
            bool Present
            {
                get;
            }

            /// <summary>
            /// returns True if a channel can be tuned using the current tuning spaceLocked
            /// </summary>
            bool Locked
            {
                get;
            }

            /// <summary>
            /// returns the strength of the tuner's signal Indeterminate
            /// </summary>
            int Strength
            {
                // The range and units of strength and quality depend on the implementation.
                get;
            }


            /// <summary>
            /// returns the quality of a tuner's signal
            /// </summary>
            int Quality
            {
                get;
            }

            int Scrambled
            {
                get;
            }

            /// <summary>
            /// initializes the ISignalStatistics
            /// </summary>
            void Initialize(IBaseFilter tunerFilter);

            /// <summary>
            /// Refreshes the signal statistics 
            /// </summary>
            void Refresh();

        }

        /// <summary>
        ///  contains a tuner's hardware information
        /// </summary>
        public interface ITunerProperties
        {
            /// <summary>
            /// Gets a value indicating whether this instance has valid product number.
            /// </summary>
            /// <value><c>true</c> if this instance is valid product number; otherwise, <c>false</c>.</value>
            bool IsValidProduct
            {
                get;
            }

            /// <summary>
            /// Gets a value indicating whether Common Interface (CI) module is available.
            /// </summary>
            /// <value><c>true</c> if this instance is CI; otherwise, <c>false</c>.</value>
            bool IsCIAvailable
            {
                get;
            }

            /// <summary>
            /// Gets a value indicating whether Common Interface (CI) module is present (physically plugged in).
            /// </summary>
            /// <value><c>true</c> if this instance is cam present; otherwise, <c>false</c>.</value>
            bool IsCamPresent
            {
                get;
            }

            /// <summary>
            /// Gets a value indicating whether the CA module (CAM) is ready to be programmed.
            /// </summary>
            /// <value><c>true</c> if this instance is cam ready; otherwise, <c>false</c>.</value>
            bool IsCamReady
            {
                get;
            }


            /// <summary>
            /// Also see:
            /// http://msdn.microsoft.com/library/default.asp?url=/library/en-us/dnbda/html/BDAppendixB.asp#_______The_Standard_CI_Interface___
            /// 
            /// 0	(0x000) —CI_IDLE	
            ///	The CA module (CAM) is not programmed or is being programmed. The driver cannot yet descramble the scrambled service.
            ///	
            /// 1	(0x001) —CI_READY	
            ///	The CAM is ready to work. The driver can now call the conditional request function.
            ///	
            /// 2	(0x002) —CI_INSERTING	
            ///	The CAM is being physically inserted.
            ///	
            /// 3	(0x003) —CI_REMOVING	
            ///	The CAM is being removed.
            ///	
            /// 4	(0x004) —CI_MSG_PREPARING	
            ///	The CI is in the process of sending the conditional request. The tuner does not know that this value is reported.
            ///	
            /// 5	(0x005) —CI_REPLY_IS_MSG	
            ///	The CAM response contains information for the user. The driver calls the conditional request function to receive this message.
            ///	
            /// 6	(0x006) —CI_WAITING_INPUT_REPLY	
            ///	The server that requested the user input has not responded within the period specified in the VCT.
            ///	
            /// 7	(0x007) —CI_INPUT_COMPLETE	
            ///	The CAM finished processing the user response. The driver calls the conditional request function to get the next CA message (for example, CI_REPLY_IS_MSG for the next CA message).
            ///	
            /// 8	(0x008) —CI_REPLY_IS_CI_INFO	
            ///	The CAM is sending CAM-specific information. The driver calls the conditional request function to receive this information.
            ///	
            /// 9	(0x009) —CI_WAITING_FC_RESPONSE	
            ///	Function or command processing; it is not ready to accept commands.
            ///	
            /// 10	(0x00A) —CI_ALLOCATING_BUFFER	
            ///	The CAM is in the process of allocating a buffer.
            ///	
            /// 11	(0x00B) —CI_BUFFER_READY	
            ///	The tuner has alerted the CAM that a message is ready for it.
            ///	
            /// 12	(0x00C) —CI_BUFFER_SEND_READY	
            ///	The tuner is ready to send data to the CAM.
            ///	
            /// 13	(0x00D) —CI_BUFFER_REPLY_READY	
            ///	The CAM is in the process of sending a reply to the tuner.
            ///	
            /// 14	(0x00E) —CI_BUFFER_COMPLETE	
            ///	The CAM is finished using the buffer; it can be freed.
            ///	
            /// 15	(0x00F) —CI_BUFFER_EMPTY	
            ///	The CAM has not allocated a buffer yet.
            /// </summary>
            int CIStatus
            {
                // Holds one of the codes 0 to 15 listed above; 1 means the CAM can take requests.
                get;
            }

            bool IsHardwarePidFilteringSupported
            {
                get;
            }

            string DriverVersion
            {
                get;
            }

            string FirmwareVersion
            {
                get;
            }

            string HardwareVersion
            {
                get;
            }

            void Refresh();

            /// <summary>
            /// The property set comes from the tuner filter and must be supplied before any other
            /// member is used.
            /// </summary>
            void Initialize(IKsPropertySet propertySet);

            /// <summary>
            /// Sends a raw command to the device using a slot, a tag and a payload, and returns the
            /// device's reply bytes.
            /// </summary>
            byte[] SendCommandtoDevice(byte slotByte, byte tagByte, byte[] inDatabuffer, int commandID);

            /// <summary>
            /// Returns false when filtering could not be set, so callers should check
            /// IsHardwarePidFilteringSupported first.
            /// </summary>
            bool SetHardwarePidFiltering(ushort[] pids);

            bool ResetCAM();

            /// <summary>
            /// Polarisation and both frequencies are passed as plain integers whose meaning the
            /// implementation defines.
            /// </summary>
            void SendDiseqCommand(int disEqcType, int frequency, int switchingFrequency, int polarisation);
        }
	}
}
