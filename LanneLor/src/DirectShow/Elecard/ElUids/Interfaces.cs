using System;
using System.Runtime.InteropServices;
using DirectShowLib;

namespace LanneLor.DirectShow.Elecard.ElUids
{
    /// <summary>
    /// Sealed with a private constructor; it serves only as a container for the IID constant and
    /// the nested COM interface declarations.
    /// </summary>
    public sealed class Interfaces
    {
        public const string IID_IDemuxStreamInfo = "d84f3c62-dbeb-4085-9d14-db36afd5e3c6";

        private Interfaces()
        {
            return; // make it hard to called
        }


        #region IParamConfig Interface
        /// <summary>
        /// The GUID in this attribute is the IID the runtime uses in QueryInterface, so it must
        /// match the native interface exactly.
        /// </summary>
        [ComImport,
        Guid("486F726E-5043-49b9-8A0C-C22A2B0524E8"),
        InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IParamConfig
        {
            /// <summary>
            /// Values travel as raw pointers, so the caller must supply memory laid out for the
            /// parameter's own type; the interop layer cannot check it.
            /// </summary>
            [PreserveSig]
            int SetValue(
                [In] IntPtr pValue,
                [In] bool bSetAndCommit);
            /*
            O SetValue(
                [in] PVOID pValue,
                [in] BOOL bSetAndCommit
                )

                The pValue parameter is a pointer to the new parameter value to set,
                which must conform to the appropriate parameter type.
                The bSetAndCommit parameter specifies whether to commit the new value immediately
                (set it for the network subsystem instead of for the module instance only).
                If TRUE, the module configuration object must set and commit the new value.
                If FALSE, the module must set the new value, but not commit it.
            */

            [PreserveSig]
            int GetValue(
                [In] IntPtr pValue,
                [In] bool bGetCommitted);
            /*
            HRESULT GetValue(
                [in, out] PVOID pValue,
                [in] BOOL bGetCommitted
                )

            The pValue parameter is an input / output pointer to a structure
            that conforms to the appropriate parameter type.
            The bGetCommitted parameter specifies whether to retrieve the committed parameter settings
            (if TRUE) or the uncommitted parameter settings (if FALSE).
            If retrieving committed parameter settings, only the current value is returned;
            otherwise, the other settings are returned as well.
            */

            [PreserveSig]
            int SetVisible(
                [In] bool bVisible);
            
            /// <summary>
            /// The native call returns visibility through a pointer, so the caller must pass the
            /// address of a writable BOOL that receives the value.
            /// </summary>
            [PreserveSig]
            int GetVisible(
                [In] IntPtr bVisible);

            /// <summary>
            /// The caller must pass a pointer to writable memory for one GUID, 16 bytes, which the
            /// method fills.
            /// </summary>
            [PreserveSig]
            int GetParamID(
                [In] IntPtr pParamID);
            /*
            HRESULT GetParamID(
                [out] GU *pParamID
                )
            */
            [PreserveSig]
            int GetName(
                [In] IntPtr pName);
            /*
            HRESULT GetName(
                [out] LPOLESTR *pName
                )
            */
            [PreserveSig]
            int GetReadOnly(
                [In] IntPtr bReadOnly);
            /*
            HRESULT GetReadOnly(
                [out] BOOL *pbReadOnly
                )
            */

            [PreserveSig]
            int GetFullInfo(
                [In] IntPtr pValue,
                [In] IntPtr pMeaning,
                [In] IntPtr pName,
                [In] IntPtr bReadOnly,
                [In] IntPtr pVisible);
            /*
            HRESULT GetFullInfo(
                [in, out] PVOID pValue,
                [out] LPOLESTR *pMeaning,
                [out] LPOLESTR *pName,
                [out] BOOL *pbReadOnly,
                [out] BOOL *pbVisible
                )

            The pValue parameter is an input / output pointer to a structure
            that conforms to the appropriate parameter type.

            The pMeaning parameter is the address of a pointer to the interpretation
            of the current parameter value.
            The pName parameter is the address of a pointer to the parameter name.
            The pbReadOnly parameter is the address of a variable
            that receives a value indicating whether the parameter is read-only.
            If the parameter is read-only, it cannot be modified.
            The pbVisible parameter is the address of a variable
            that receives a value indicating whether the parameter is (normally) visible.
            If the parameter is not visible, it normally does not show up in a property-sheet dialog.
            */

            [PreserveSig]
            int GetDefValue(
                [In] IntPtr pValue);
            /*
            HRESULT GetDefValue(
                [in, out] PVOID pValue
                )

            The pValue parameter is an input / output pointer to a structure
            that conforms to the appropriate parameter type.
            */

            [PreserveSig]
            int GetValidRange(
                [In] IntPtr pMinValue,
                [In] IntPtr pMaxValue,
                [In] IntPtr pDelta);
            /*
            HRESULT GetValidRange(
                [in, out] PVOID pMinValue,
                [in, out] PVOID pMaxValue,
                [in, out] PVOID pDelta
                )

            The pMinValue, pMaxValue, and pDelta parameters are input / output pointers to structures
            that conform to the appropriate parameter type.
            The new values of parametres are placed in that structures.
            */

            [PreserveSig]
            int EnumValidValues(
                [In] IntPtr pNumValidValues,
                [In] IntPtr pValidValues,
                [In] IntPtr pValueNames);
            /*
            HRESULT EnumValidValues(
                [out] int *pNumValidValues,
                [out] PVOID *pValidValues,
                [out] LPOLESTR **pValueNames
                )

            The pNumValidValues parameter is the address of a variable
            that receives a value indicating the number of valid values for the parameter.
            The array of valid values and the array of value names are allocated within the function
            and not reused by the interface.
            The caller is responsible for freeing them.
            The pValidValues and pValueNames parameters are the addresses of variables
            that receive references to a pointer to the valid parameter values and value names.
            This method returns the number of parameter values available as discrete values
            (in *pNumValidValues), a pointer to an array of bytes containing the type-specific valid parameter values,
            and a pointer to an array of parameter value names (in a variable allocated from a separate object).
            For example, the ITVTuner2::ChannelMinMax method returns (in the pulChannelMin parameter) a pointer to
            an array of byte values representing valid 32-bit unsigned integers (with 4 bytes per value)
            for the ChannelMinMax parameter, because values in the valid range of channel values
            for a TV Tuner must correspond to a physical TV channel number.

            For numeric value types, this method might not be able to enumerate
            all possible parameter values.
            For example, any number between 225.0000 and 330.0000 is a valid parameter value,
            but that range includes 105 million distinct valid values.

            Therefore, success here does not imply the value returned by the driver
            is completely accurate or usable because due to the limited nature of
            the discrete values available.
            */

            [PreserveSig]
            int ValueToMeaning(
                [In] IntPtr pValue,
                [In] IntPtr pMeaning);
            /*
            HRESULT ValueToMeaning(
                [in] PVOID pValue,
                [out] LPOLESTR *pMeaning
                )
            */

            [PreserveSig]
            int MeaningToValue(
                [In] string pMeaning,
                [In] IntPtr pValue);
            /*
            HRESULT MeaningToValue(
                [in] LPOLESTR pMeaning,
                [in, out] PVOID pValue
                )
            */
        }
        #endregion

        #region IModuleConfig
        /// <summary>
        /// Derives from IPersistStream, whose methods occupy the first vtable slots after IUnknown.
        /// COM interop does not lay out a base interface's methods, so they are declared again
        /// here, first, and the other methods follow them in the same order as the native interface.
        /// </summary>
        [ComImport,
        Guid("486F726E-4D43-49b9-8A0C-C22A2B0524E8"),
        InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IModuleConfig : IPersistStream // IPersistStream
        {
            [PreserveSig]
            new int GetClassID([Out] out Guid pClassID);

            [PreserveSig]
            new int IsDirty();

            [PreserveSig]
            new int Load([In] System.Runtime.InteropServices.ComTypes.IStream pStm);

            [PreserveSig]
            new int Save(
                [In] System.Runtime.InteropServices.ComTypes.IStream pStm,
                [In, MarshalAs(UnmanagedType.Bool)] bool fClearDirty);

            [PreserveSig]
            new int GetSizeMax([Out] out long pcbSize);

            /// <summary>
            /// pParamID must point to a GUID that stays at a fixed address for the whole call,
            /// which is why callers take the address of a local inside an unsafe block.
            /// </summary>
            [PreserveSig]
            int SetValue(
                [In] IntPtr pParamID,
                [In] IntPtr pValue);
            /*
            HRESULT SetValue(
               [in] REFGUID pParamID,
               [in] PVOID pValue
               )

               The pParamID parameter is a pointer to the GUID of the parameter to set.
               The pValue parameter is a pointer to the new parameter value to set.
            */

            [PreserveSig]
            int GetValue(
                [In] IntPtr pParamID,
                [In] IntPtr pValue);
            /*
            HRESULT GetValue(
                [in] REFGUID pParamID,
                [in, out] PVOID pValue
                )

               The pParamID parameter is a pointer to the GUID of the parameter to retrieve.
               The pValue parameter is an input / output pointer to a structure
               that conforms to the appropriate parameter type.
            */

            [PreserveSig]
            int GetParamConfig(
                [In] IntPtr pParamID,
                [In] IntPtr pValue);
            /*
            HRESULT GetParamConfig(
                [in] REFGUID pParamID,
                [out] IUnknown **ppIUnknown
                )

            The pParamID parameter is a pointer to the GUID of the parameter to retrieve.
            The ppIUnknown parameter is the address of a pointer to the IParamConfig-derived
            configuration object that manages the specified parameter.
            The caller must release the object by calling the Release method.
            */

            [PreserveSig]
            int IsSupported(
                [In] IntPtr pParamID);
            /*
            HRESULT IsSupported(
                [in] REFGUID pParamID
                )

            The pParamID parameter is a pointer to the GUID of the parameter to check.
            */

            [PreserveSig]
            int SetDefState();
            /*
            HRESULT SetDefState(
                void
                )
            */

            [PreserveSig]
            int EnumParams(
                [In] IntPtr pNumParams,
                [In] IntPtr pParamIDs);
            /*
            HRESULT EnumParams(
                [out] int   *pNumParams,
                [out] GUID **ppParamIDs
                )

            The number of parameters available.
            The pNumParams parameter is the address of a variable that receives a value
            indicating the number of parameters available to configure the module.

            The pParamIDs parameter is the address of a variable that receives an array of GUIDs.
            The method allocates the array within the function, and the caller must free it.

            Note  This signature of this method is different from that in the Video for Windows example.
            */

            [PreserveSig]
            int CommitChanges(
                [In] IntPtr pReason);
            /*
            HRESULT CommitChanges(
                [in] COMMIT_REASON *pReason
                )

            The pReason parameter is a pointer to a structure indicating why the method was called
            and what part of
            the network was affected.
            So parameter changes can affect the entire network.
            */

            [PreserveSig]
            int DeclineChanges();
            /*
            HRESULT DeclineChanges(
                void
                )
            */

            [PreserveSig]
            int SaveToRegistry(
                [In] IntPtr hKeyRoot,
                [In] string pszKeyName,
                [In] bool bPreferReadable);
            /*
            HRESULT SaveToRegistry(
                [in] HKEY hKeyRoot,
                [in] LPCOLESTR pszKeyName,
                [in] BOOL bPreferReadable
                )

            The hKeyRoot parameter specifies the root key of the registry tree.

            The pszKeyName is a null-terminated string containing the name of a key relative
            to the root key.

            The bPreferReadable parameter specifies the preferred representation of
            parameters in registry (readable or binary) when the module exposes a mix of
            binary and readable parameters. At the present time, most modules will either
            export all parameters as readable or all as binary, so this parameter will have
            no significance.
            */

            [PreserveSig]
            int LoadFromRegistry(
                [In] IntPtr hKeyRoot,
                [In] string pszKeyName,
                [In] bool bPreferReadable);
            /*
            HRESULT LoadFromRegistry(
                [in] HKEY hKeyRoot,
                [in] LPCOLESTR pszKeyName,
                [in] BOOL bPreferReadable
                )
            The hKeyRoot parameter specifies the root key of the registry tree.
            The pszKeyName is a null-terminated string containing the name of a key relative
            to the root key.
            The bPreferReadable parameter specifies the preferred representation of
            parameters in registry (readable or binary) when the module exposes a mix of
            binary and readable parameters. At the present time, most modules will either
            export all parameters as readable or all as binary, so this parameter will have
            no significance.
            */

            [PreserveSig]
            int RegisterForNotifies(
                    [In, MarshalAs(UnmanagedType.Interface)]
                    IModuleCallback pModuleCallback);
            /*
            The pModuleCallback parameter is the address of the IModuleCallback interface of the callback object that receives message notification.
                HRESULT RegisterForNotifies(
                [in] IModuleCallback *pModuleCallback
                )
            */

            [PreserveSig]
            int UnregisterFromNotifies(
                [In, MarshalAs(UnmanagedType.Interface)]
                IModuleCallback pModuleCallback);
            /*
            HRESULT UnregisterFromNotifies(
                [in] IModuleCallback *pModuleCallback
                )
            */
        }
        #endregion IModuleConfig

        #region IModuleCallback

        /// <summary>
        /// Implementations passed to RegisterForNotifies receive OnModuleNotify calls from native
        /// code, so the same object must be passed to UnregisterFromNotifies to stop them.
        /// </summary>
        [ComImport,
        Guid("486F726E-4D45-49b9-8A0C-C22A2B0524E8"),
        InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IModuleCallback
        {
            /// <summary>
            /// pParamIDS points to cParams consecutive GUIDs of 16 bytes each; for 3 parameters
            /// that is 48 bytes to read from the pointer.
            /// </summary>
            [PreserveSig]
            int OnModuleNotify(
                int cParams,
                IntPtr pParamIDS);
            /*
            HRESULT OnModuleNotify(
                [in] int cParams,
                [in] GUID *pParamIDS
                )
            */
        }

        #endregion
    }
}
