using Amazon.Runtime;
using Amazon.SQS;
using Amazon.SQS.Model;
using UnityEngine;

namespace AWSSDK.Examples
{
    /// <summary>
    /// Puts analytics events on the Amazon SQS queue set in the inspector. The game holds no key,
    /// so the requests go unsigned.
    /// </summary>
    public class SQSExample : MonoBehaviour
    {
        public string ServiceURL;
        public string QueueURL;

        private AmazonSQSClient _client;

        public void SendMessageViaAnalytics(string message)
        {
            if (_client == null)
            {
                _client = new AmazonSQSClient(new AnonymousAWSCredentials(), new AmazonSQSConfig { ServiceURL = ServiceURL });
            }
            _client.SendMessageAsync(new SendMessageRequest(QueueURL, message)).ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    Debug.LogError(string.Format("Failed to send event to {0} with error {1}", QueueURL, task.Exception.GetBaseException().Message));
                }
            });
        }
    }
}
