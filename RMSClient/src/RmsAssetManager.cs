/*
 * Keeps a local, lock-guarded cache of assets and registers them, their metadata, parameters and
 * control methods with the server through RmsCommands, swapping in the server's reply objects on
 * success. Client and Logger come from RmsBase.Init, so they must be resolved before any member
 * here runs. An asset enters the cache through RegisterAssetViaObj, keyed by GlobalKey, and later
 * calls find it by the numeric Id the server returned. Asset registration only reaches the server
 * after OnlineRegOrUnRegStateInvoke has opened the gate. The Xml and File variants only
 * deserialize input and hand off to the matching Obj method, returning an error value and logging
 * when deserialization yields null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using RMSClient.XMLStructs;

namespace RMSClient
{
    public class RmsAssetManager : RmsBase
    {
        /// <summary>
        /// Gate checked by SendAssetToServer; only OnlineRegOrUnRegStateInvoke sets it, and only to
        /// true.
        /// </summary>
        private bool assetRegistrationOpen;
        private List<Asset> assets = new List<Asset>();
        /// <summary>
        /// Guards every read and write of assets, since the registration, update and location calls
        /// can arrive on different threads.
        /// </summary>
        private object assetLock = new object();

        /// <summary>
        /// Opens asset registration when the location reports asset licensing and the client is
        /// registered; otherwise it leaves the flag as it was.
        /// </summary>
        public void OnlineRegOrUnRegStateInvoke()
        {
            if (Client.Location != null)
            {
                // Lower-casing makes the check case-insensitive, so "True" or "TRUE" also open the
                // gate.
                var assetLicensed = Client.Location.AssetLicensed.ToLower();
                if (string.CompareOrdinal(assetLicensed, "true") == 0 && Client.IsRegistered())
                {
                    assetRegistrationOpen = true;
                }
            }
        }

        /// <summary>
        /// Returns true only when a non-null asset was newly added; false means null input or an
        /// asset with the same GlobalKey already cached.
        /// </summary>
        private bool AddAsset(Asset rmsAsset)
        {
            if (rmsAsset == null)
            {
                return false;
            }

            if (string.IsNullOrEmpty(rmsAsset.GlobalKey))
            {
                // Fills a missing GlobalKey from the client's id and the asset's ClientKey, e.g.
                // ClientUId "7" and ClientKey "proj" give "7-proj", so assets from different
                // clients get different keys.
                rmsAsset.GlobalKey = Client.RmsClientGateway.ClientUId + "-" + rmsAsset.ClientKey;
            }

            lock (assetLock)
            {
                // FindAsset takes no lock itself, so the duplicate check and the Add must both sit
                // inside this lock to stay atomic.
                if (!FindAsset(rmsAsset.GlobalKey))
                {
                    assets.Add(rmsAsset);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Matches on the string Id against the invariant-culture text of assetId, so 42 matches Id
        /// "42" but not "042"; returns null when nothing matches.
        /// </summary>
        private Asset GetAsset(int assetId)
        {
            lock (assetLock)
            {
                return assets.FirstOrDefault(asset => 
                    string.CompareOrdinal(asset.Id, assetId.ToString(CultureInfo.InvariantCulture)) == 0);
            }
        }

        /// <summary>
        /// Caller must already hold assetLock.
        /// </summary>
        private bool FindAsset(string globalKey)
        {
            return assets.Any(asset => 
                string.CompareOrdinal(asset.GlobalKey, globalKey) == 0);
        }

        /// <summary>
        /// Returns the server-assigned Id as an int, or RmsConsts.ERROR_ID when the asset is null,
        /// the gate is closed, the command fails or the reply has an empty Id.
        /// </summary>
        private int SendAssetToServer(Asset rmsAsset)
        {
            if (rmsAsset != null && assetRegistrationOpen)
            {
                var cmdsRegisterAsset = RmsCommands.RegisterAsset(Client, rmsAsset);

                if (cmdsRegisterAsset.Success() && cmdsRegisterAsset.ResponseObject != null)
                {
                    // The server's reply becomes the cached asset; ReplaceAsset finds it by
                    // GlobalKey, so the cache only updates if the reply carries the same key.
                    rmsAsset = (Asset)cmdsRegisterAsset.ResponseObject;
                    ReplaceAsset(rmsAsset);
                }
                else
                {
                    Logger.Log.Error(cmdsRegisterAsset.ErrorSummary);
                    return RmsConsts.ERROR_ID;
                }

                if (rmsAsset.Id != string.Empty)
                {
                    return int.Parse(rmsAsset.Id);
                }
            }

            return RmsConsts.ERROR_ID;
        }

        /// <summary>
        /// Swaps in the first cached asset with the same GlobalKey; if none matches, the cache is
        /// left unchanged.
        /// </summary>
        private void ReplaceAsset(Asset rmsAsset)
        {
            lock (assetLock)
            {
                // first search to see if this asset is already stored
                for (var assetCounter = 0; assetCounter < assets.Count; assetCounter++)
                {
                    if (string.CompareOrdinal(assets[assetCounter].GlobalKey, rmsAsset.GlobalKey) == 0)
                    {
                        assets[assetCounter] = rmsAsset;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Caches the asset before sending, so it stays in the cache even when the server call
        /// fails or the gate is closed.
        /// </summary>
        public int RegisterAssetViaObj(Asset rmsAsset)
        {
            // Strips spaces from the type key, e.g. "Touch Panel" becomes "TouchPanel".
            rmsAsset.AssetTypeKey = rmsAsset.AssetTypeKey.Replace(" ", "");

            if (!AddAsset(rmsAsset))
            {
                // A duplicate GlobalKey replaces the cached entry, so re-registering an asset
                // refreshes the local copy before it is sent.
                ReplaceAsset(rmsAsset);
            }

            return SendAssetToServer(rmsAsset);
        }

        public int RegisterAssetViaXml(string xml)
        {
            var rmsAsset = RmsXmlLoader.Load(xml, typeof (Asset));
            if (rmsAsset == null)
            {
                Logger.Log.Error("Asset not registered from Xml: " + xml);
                return RmsConsts.ERROR_ID;
            }

            return RegisterAssetViaObj((Asset) rmsAsset);
        }

        public int RegisterAssetViaFile(string fileName)
        {
            var rmsAsset = RmsXmlLoader.LoadFromFile(fileName, typeof(Asset));
            if (rmsAsset == null)
            {
                Logger.Log.Error("Asset not registered from file: " + fileName);
                return RmsConsts.ERROR_ID;    
            }

            return RegisterAssetViaObj((Asset) rmsAsset);
        }

        public bool RegisterMetaDataViaXml(string xml, int assetId)
        {
            var metaData = RmsXmlLoader.Load(xml, typeof(MetadataValues));
            if (metaData != null)
            {
                return RegisterMetaDataViaObj((MetadataValues) metaData, assetId);
            }

            Logger.Log.Error("Metadata not registered from Xml: " + xml);
            return false;
        }

        public bool RegisterMetaDataViaFile(string fileName, int assetId)
        {
            var metaData = RmsXmlLoader.LoadFromFile(fileName, typeof(MetadataValues));
            if (metaData != null)
            {
                return RegisterMetaDataViaObj((MetadataValues) metaData, assetId);
            }

            Logger.Log.Error("Metadata not registered from file: " + fileName);
            return false;
        }

        /// <summary>
        /// Fails and logs when no cached asset has this Id, so the asset must be registered first.
        /// </summary>
        public bool RegisterMetaDataViaObj(MetadataValues metadatavalues, int assetId)
        {
            var asset = GetAsset(assetId);
            if (asset != null)
            {
                if (asset.Metadata == null)
                {
                    asset.Metadata = metadatavalues;
                }
                // Sends the whole asset, including whatever Metadata it now holds.
                RmsCommandResult cmdResponse = SendMetaDataToServer(asset);

                if (cmdResponse != null && cmdResponse.Success())
                {
                    return true;
                }
            }
            Logger.Log.Error("Metadata registration failure (" + assetId + ")");
            return false;
        }

        /// <summary>
        /// Returns null on any failure so the caller's single null check covers it; on success the
        /// server's metadata replaces the cached copy.
        /// </summary>
        private RmsCommandResult SendMetaDataToServer(Asset asset)
        {
            var cmdResponse = RmsCommands.RegisterAssetMetaData(Client, asset);

            if (cmdResponse.Success() && cmdResponse.ResponseObject != null)
            {
                var metaDataResults = (MetadataValues) cmdResponse.ResponseObject;
                asset.Metadata = metaDataResults;
            }
            else
            {
                return null;
            }

            return cmdResponse;
        }

        /// <summary>
        /// Returns a snapshot array so callers can iterate without holding the lock, though the
        /// Asset objects in it are the cached instances themselves.
        /// </summary>
        public Asset[] GetAssets()
        {
            lock (assetLock)
            {
                return assets.ToArray();
            }
        }

        /// <summary>
        /// Stores the requested parameters on the cached asset before sending, then overwrites them
        /// with the server's reply on success; on failure the requested set stays stored.
        /// </summary>
        public Parameters RegisterParametersViaObj(Parameters parameters, int assetId)
        {
            Asset asset = GetAsset(assetId);
            if (asset != null)
            {
                asset.ParametersRegistered = parameters;

                var cmdResponse = RmsCommands.RegisterParameters(Client, parameters, assetId);

                if (cmdResponse.Success() && cmdResponse.ResponseObject != null)
                {
                    var paramResponse = (Parameters)cmdResponse.ResponseObject;
                    asset.ParametersRegistered = paramResponse;
                    return paramResponse;
                }
            }

            Logger.Log.Error("Parameters registration failure (Asset Id " + assetId + " may not be registered)");
            return null;
        }

        public Parameters RegisterParametersViaFile(string fileName, int assetId)
        {
            var parameters = RmsXmlLoader.LoadFromFile(fileName, typeof(Parameters));
            if (parameters != null)
            {
                
                return RegisterParametersViaObj((Parameters) parameters, assetId);
            }

            Logger.Log.Error("Parameters registration failure from file: " + fileName);
            return null;
        }

        public Parameters RegisterParametersViaXml(string xml, int assetId)
        {
            var parameters = RmsXmlLoader.Load(xml, typeof(Parameters));

            if (parameters != null)
            {
                return RegisterParametersViaObj((Parameters)parameters, assetId);
            }

            Logger.Log.Error("Parameters registration failure from Xml: " + xml);
            return null;
        }

        /// <summary>
        /// Unlike the register calls, this skips the local cache and sends straight to the server
        /// with the given assetId.
        /// </summary>
        public ParamUpdateResultValues UpdateParametersViaObj(ParameterValues parameterValues, int assetId)
        {
            var cmdResponse = RmsCommands.UpdateParameters(Client, parameterValues, assetId);

            if (cmdResponse.Success() && cmdResponse.ResponseObject != null)
            {
                var paramResponse = (ParamUpdateResultValues)cmdResponse.ResponseObject;
                return paramResponse;
            }

            Logger.Log.Error("Parameters update failure (Asset Id " + assetId + " may not be registered)");
            return null;
        }

        public ParamUpdateResultValues UpdateParametersViaXml(string xml, int assetId)
        {
            var parameters = RmsXmlLoader.Load(xml, typeof(ParameterValues));

            if (parameters != null)
            {
                return UpdateParametersViaObj((ParameterValues)parameters, assetId);
            }

            Logger.Log.Error("Parameters update failure from Xml " + xml);
            return null;
        }

        public ParameterUpdateResult UpdateParameterViaObj(ParameterValue parameterValue, int assetId)
        {
                // The parameter's own Key selects which single parameter the server updates.
                var cmdResponse = RmsCommands.UpdateParameter(Client, parameterValue, assetId, parameterValue.Key);

                if (cmdResponse.Success() && cmdResponse.ResponseObject != null)
                {
                    var paramResponse = (ParameterUpdateResult)cmdResponse.ResponseObject;
                    return paramResponse;
                }

            Logger.Log.Error("Parameter update failure (Asset Id " + assetId + " may not be registered)");
            return null;
        }

        public ParameterUpdateResult UpdateParameterViaXml(string xml, int assetId)
        {
            var parameters = RmsXmlLoader.Load(xml, typeof(ParameterValue));

            if (parameters != null)
            {
                return UpdateParameterViaObj((ParameterValue)parameters, assetId);
            }

            Logger.Log.Error("Parameter registration failure from Xml: " + xml);
            return null;
        }

        /// <summary>
        /// Updates every cached asset whose Id matches, not just the first.
        /// </summary>
        public void UpdateLocations(AssetLocationChange assetData)
        {
            lock (assetLock)
            {
                foreach (var asset in assets.Where(asset => 
                    RmsUtils.SameString(asset.Id, assetData.AssetId)))
                {
                    asset.Location = assetData.LocationId;
                }
            }
        }

        /// <summary>
        /// Same pattern as RegisterParametersViaObj: requested methods are stored first, then
        /// replaced by the server's reply on success.
        /// </summary>
        public Methods RegisterControlMethodsViaObj(Methods methods, int assetId)
        {
            Asset asset = GetAsset(assetId);
            if (asset != null)
            {
                asset.MethodsRegistered = methods;

                var cmdResponse = RmsCommands.RegisterControlMethods(Client, methods, assetId);

                if (cmdResponse.Success() && cmdResponse.ResponseObject != null)
                {
                    var paramResponse = (Methods)cmdResponse.ResponseObject;
                    asset.MethodsRegistered = paramResponse;
                    return paramResponse;
                }
            }

            Logger.Log.Error("Control Methods registration failure (Asset Id " + assetId + " may not be registered)");
            return null;
        }

        public Methods RegisterControlMethodsViaFile(string fileName, int assetId)
        {
            var methods = RmsXmlLoader.LoadFromFile(fileName, typeof(Methods));
            if (methods != null)
            {

                return RegisterControlMethodsViaObj((Methods)methods, assetId);
            }

            Logger.Log.Error("Methods registration failure from file: " + fileName);
            return null;
        }

        public Methods RegisterControlMethodsViaXml(string xml, int assetId)
        {
            var methods = RmsXmlLoader.Load(xml, typeof(Methods));

            if (methods != null)
            {
                return RegisterControlMethodsViaObj((Methods)methods, assetId);
            }

            Logger.Log.Error("Methods registration failure from Xml: " + xml);
            return null;
        }

        /// <summary>
        /// Parses Ids here instead of comparing strings, so assetId 42 matches a stored Id of "42"
        /// or "042"; returns the first matching asset's location and skips assets with no Id or no
        /// location.
        /// </summary>
        public int GetLocationId(int assetId)
        {
            lock (assetLock)
            {
                foreach (var asset in assets)
                {
                    if (!string.IsNullOrEmpty(asset.Id) && int.Parse(asset.Id) == assetId && !string.IsNullOrEmpty(asset.Location))
                    {
                        return int.Parse(asset.Location);
                    }
                }
            }

            // -1 = NOT FOUND
            return -1;
        }
    }
}
