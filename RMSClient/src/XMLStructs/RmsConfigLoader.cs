/*
 * Reads the settings file into an RmsConfiguration with XmlSerializer, then raises the timing
 * values to fixed floors. A missing file, a failure to open it or a deserialize failure is logged
 * and returns null, so callers must check for null.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace RMSClient.XMLStructs
{
	public class RmsConfigLoader
	{
		public static RmsConfiguration Load(RmsLogger logger, string configFilename)
		{
			var mySerializer = new XmlSerializer(typeof(RmsConfiguration));
			StreamReader myFileStream = null;

			if (!File.Exists(configFilename))
			{
				logger.Log.Error("File not found: " + configFilename);
				return null;
			}

			try
			{
				// Create a new file stream to read the serialized object from.
				myFileStream = new StreamReader(configFilename);
			}
			catch (Exception e)
			{
				logger.Log.Error("Config Error: " + e);
				return null;
			}
			RmsConfiguration config = null;
			try
			{
				config = (RmsConfiguration)mySerializer.Deserialize(myFileStream);
			}
			catch (Exception e)
			{
				logger.Log.Error("Deserialize Error: " + e);
			}
			finally
			{
				if (myFileStream != null)
				{
					myFileStream.Close();
				}
			}

			if (config != null)
				Validate(config);

			return config;
		}

		/// <summary>
		/// These are floors, not defaults: a heartbeat of 10 becomes 30, 2 retries become 5 and a
		/// 5-second retry interval becomes 15. Larger values pass unchanged, and a missing element
		/// deserializes as 0 and so gets the floor.
		/// </summary>
		private static void Validate(RmsConfiguration config)
		{
			if (config.HeatbeartInterval < 30)
				config.HeatbeartInterval = 30;

			if (config.RetryAttemptCount < 5)
				config.RetryAttemptCount = 5;

			if (config.RetryIntervalSecs < 15)
			config.RetryIntervalSecs = 15;
		}
	}
}
