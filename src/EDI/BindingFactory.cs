/*
 * Creates the BasicHttpBinding for web catalogue calls, with every size quota at int.MaxValue and
 * send and receive timeouts of 24 hours. Both methods build the same binding. The second takes a
 * URL and falls back to the configured catalogue URI when that URL is null or whitespace.
 */
using System;
using System.ServiceModel;
using System.Xml;
using ElvoNex;

namespace Implementationen.EDI
{
    public class BindingFactory : IBindingFactory
    {
        public BasicHttpBinding WebCatalogBinding()
        {
            // 2147483647 equals int.MaxValue; in buffered mode WCF requires MaxBufferSize to match
            // MaxReceivedMessageSize.
            BasicHttpBinding httpBinding = new BasicHttpBinding
            {
                MaxReceivedMessageSize = 2147483647,
                MaxBufferSize = int.MaxValue,
                ReceiveTimeout = new TimeSpan(24, 0, 0),
                SendTimeout = new TimeSpan(24, 0, 0),
                ReaderQuotas = new XmlDictionaryReaderQuotas { MaxArrayLength = int.MaxValue, MaxBytesPerRead = int.MaxValue, MaxDepth = int.MaxValue, MaxNameTableCharCount = int.MaxValue, MaxStringContentLength = int.MaxValue}
            };

            // Transport security is switched on when the URI contains "https" anywhere, matched
            // case-sensitively. Otherwise the binding keeps its default mode without security.
            if (new ApplicationSettings().WebCatalogUri().Contains("https"))
            {
                httpBinding.Security.Mode = BasicHttpSecurityMode.Transport;
            }

            return httpBinding;
        }

        public BasicHttpBinding WebCatalogBinding(string webUrl)
        {
            BasicHttpBinding httpBinding = new BasicHttpBinding
            {
                MaxReceivedMessageSize = 2147483647,
                MaxBufferSize = int.MaxValue,
                ReceiveTimeout = new TimeSpan(24, 0, 0),
                SendTimeout = new TimeSpan(24, 0, 0),
                ReaderQuotas = new XmlDictionaryReaderQuotas { MaxArrayLength = int.MaxValue, MaxBytesPerRead = int.MaxValue, MaxDepth = int.MaxValue, MaxNameTableCharCount = int.MaxValue, MaxStringContentLength = int.MaxValue }
            };

            string weburlCatalog = string.IsNullOrWhiteSpace(webUrl) ? new ApplicationSettings().WebCatalogUri() : webUrl;

            if (weburlCatalog.Contains("https"))
            {
                httpBinding.Security.Mode = BasicHttpSecurityMode.Transport;
            }

            return httpBinding;
        }
    }
}
