// Stand-in for Unity's web requests (UnityEngine.WWWForm, UnityEngine.Networking): a real form POST
// over HttpClient. Send yields until the answer is in.
namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly Dictionary<string, string> fields = new Dictionary<string, string>();
        public void AddField(string fieldName, string value) => fields[fieldName] = value;
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text;
    }

    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        string url;
        WWWForm form;
        Task answer;
        public DownloadHandler downloadHandler = new DownloadHandler();

        public static UnityWebRequest Post(string uri, WWWForm form) => new UnityWebRequest { url = uri, form = form };

        public WaitUntil Send()
        {
            answer = Task.Run(async () =>
            {
                var response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                downloadHandler.text = await response.Content.ReadAsStringAsync();
            });
            return new WaitUntil(() => answer.IsCompleted);
        }

        /// <summary>No answer came: an HTTP error reply is an answer.</summary>
        public bool isNetworkError => answer.IsFaulted;

        public void Dispose() { }
    }
}
