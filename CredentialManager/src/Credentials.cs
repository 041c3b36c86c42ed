/*
 * Keeps one user and password hash pair as a single comma-separated line in a file and checks
 * logins against it. Login first creates the file with hashed default credentials when it is
 * missing, then compares the first line's two fields with the given strings. ChangeCredentials
 * calls Login before saving, and saving writes a temporary file that is then swapped into place.
 */
namespace CredentialManager
{
    using System;
    using System.IO;
    using System.Security.Cryptography;

    public class Credentials
    {
        private const string DEFAULT_PASSWORD = "administrator";
        private const string DEFAULT_USER = "administrator";
        private const char SEP = ',';
        private readonly string passwordFile;

        public Credentials(string passwordFileNamePath)
        {
            this.passwordFile = passwordFileNamePath;
        }

        public bool ChangeCredentials(string userOldMD5, string passwordOldMD5, string userNewMD5, string passwordNewMD5)
        {
            // Login also creates the default file when it is absent, so the default credentials
            // work for the first change.
            if (this.Login(userOldMD5, passwordOldMD5))
            {
                
                // A failure while saving is reported as false, but exceptions thrown by Login
                // itself still reach the caller.
                try
                {
                    this.saveUserPassword(userNewMD5, passwordNewMD5);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return false;
        }

        public bool Login(string userMD5, string passwordMD5)
        {

            if (!File.Exists(this.passwordFile))
            {
                this.createDefaultPasswordFile();
            }

            if (File.Exists(this.passwordFile))
            {
                StreamReader sr;
                try
                {
                    sr = new StreamReader(this.passwordFile);
                }
                catch (Exception ex)
                {
                    throw new Exception("Error opening password file", ex);
                }

                string data;
                try
                {
                    // Only the first line is read, so any later lines in the file are ignored.
                    data = sr.ReadLine();
                    sr.Close();

                }
                catch (Exception ex)
                {

                    throw new Exception("Error reading password file", ex);
                }

                if (data == null)
                {
                    return false;
                }

                // For example "abc,def" splits into "abc" and "def". Fields after the second are
                // ignored, and the comparison is exact and case-sensitive.
                string[] user = data.Split(SEP);
                if (user.Length < 2)
                {
                    return false;
                }

                if (user[0] == userMD5 && user[1] == passwordMD5)
                {
                    return true;
                }
            }

            return false;
        }

        private void createDefaultPasswordFile()
        {
            // The defaults are stored as SHA1Hash output, so callers must pass Base64 hashes made
            // the same way for Login to match.
            this.saveUserPassword(DEFAULT_USER.SHA1Hash(), DEFAULT_PASSWORD.SHA1Hash());
        }

        private void saveUserPassword(string userMD5, string passwordMD5)
        {
            // Writing to the temporary file first means the real file is never left half-written.
            // File.Replace needs an existing target, so Move handles the first save.
            string tempFile = this.passwordFile + ".tmp";

            StreamWriter sw;
            try
            {
                sw = new StreamWriter(tempFile, false);
            }
            catch (Exception ex)
            {
                throw new Exception("Error creating password file", ex);
            }

            try
            {
                sw.WriteLine(userMD5 + SEP + passwordMD5);
                sw.Close();
            }
            catch (Exception ex)
            {
                throw new Exception("Error writing password file", ex);
            }

            try
            {
                if (File.Exists(this.passwordFile))
                {
                    // Passing null as the backup name means no backup copy of the old file is
                    // kept.
                    File.Replace(tempFile, this.passwordFile, null);
                }
                else
                {
                    File.Move(tempFile, this.passwordFile);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error replacing password file", ex);
            }
        }
    }
}
