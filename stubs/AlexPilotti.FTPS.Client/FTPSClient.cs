// Stand-in for the AlexPilotti.FTPS.Client library, which no package registry serves. It holds
// only the members that frmMain calls and hands the FTPS work on to FluentFTP. The three minimum
// key strengths are not checked: the TLS stack chooses the ciphers.
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using FluentFTP;

namespace AlexPilotti.FTPS.Client
{
    [Flags]
    public enum ESSLSupportMode
    {
        ControlChannelRequired = 1,
        DataChannelRequested = 2
    }

    public enum EDataConnectionMode
    {
        Passive
    }

    public class FTPSClient
    {
        LoginClient client;

        /// <summary>
        /// Connects and logs on; returns the text of the server's reply to the login.
        /// </summary>
        public string Connect(string hostname, int port, NetworkCredential credential, ESSLSupportMode sslSupportMode,
            RemoteCertificateValidationCallback userValidateServerCertificate, X509Certificate x509ClientCert,
            int sslMinKeyExchangeAlgStrength, int sslMinCipherAlgStrength, int sslMinHashAlgStrength,
            int timeout, bool useCtrlEndPointAddressForData, EDataConnectionMode dataConnectionMode)
        {
            client = new LoginClient(hostname, credential, port);
            FtpConfig config = client.Config;
            config.EncryptionMode = (sslSupportMode & ESSLSupportMode.ControlChannelRequired) != 0 ? FtpEncryptionMode.Explicit : FtpEncryptionMode.None;
            config.DataConnectionEncryption = (sslSupportMode & ESSLSupportMode.DataChannelRequested) != 0;
            // Passive is the only mode; the data connection goes to the control connection's
            // address instead of the one in the PASV reply when asked to.
            config.DataConnectionType = useCtrlEndPointAddressForData ? FtpDataConnectionType.PASVEX : FtpDataConnectionType.PASV;
            config.ConnectTimeout = config.ReadTimeout = config.DataConnectionConnectTimeout = config.DataConnectionReadTimeout = timeout;
            if (x509ClientCert != null)
                config.ClientCertificates.Add(x509ClientCert);
            client.ValidateCertificate += (control, e) => e.Accept = userValidateServerCertificate(control, e.Certificate, e.Chain, e.PolicyErrors);
            client.Connect();
            return client.LoginReply;
        }

        /// <summary>
        /// Uploads a file and returns the number of bytes sent.
        /// </summary>
        public ulong PutFile(string localFileName, string remoteFileName)
        {
            ulong sent = 0;
            using (Stream local = File.OpenRead(localFileName))
            using (Stream remote = client.OpenWrite(remoteFileName, FtpDataType.Binary, false))
            {
                byte[] buffer = new byte[65536];
                int read;
                while ((read = local.Read(buffer, 0, buffer.Length)) > 0)
                {
                    remote.Write(buffer, 0, read);
                    sent += (ulong)read;
                }
            }
            FtpReply reply = client.GetReply();
            if (!reply.Success)
                throw new IOException(reply.ErrorMessage);
            return sent;
        }

        public void SetCurrentDirectory(string remoteDirName)
        {
            client.SetWorkingDirectory(remoteDirName);
        }

        public void Close()
        {
            client.Dispose();
        }

        /// <summary>
        /// Keeps the text of the server's reply to the password.
        /// </summary>
        class LoginClient : FtpClient
        {
            public string LoginReply = "";

            public LoginClient(string host, NetworkCredential credential, int port) : base(host, credential, port)
            {
            }

            protected override void Authenticate(string userName, string password, string account)
            {
                base.Authenticate(userName, password, account);
                LoginReply = LastReply.Message;
            }
        }
    }
}
