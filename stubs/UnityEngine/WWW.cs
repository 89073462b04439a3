// Plain stand-in for the Unity engine that lets the project's code run: WWW, a real HTTP GET on a background task.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly string m_Url;
        readonly int m_Frame = Engine.frame;
        volatile bool m_Done;
        volatile string m_Text = "";
        volatile string m_Error;

        public WWW(string url)
        {
            m_Url = url;
            Task.Run(async () =>
            {
                string result = "", error = null;
                try
                {
                    using (HttpResponseMessage response = await s_Client.GetAsync(url))
                        if (response.IsSuccessStatusCode) result = await response.Content.ReadAsStringAsync();
                        else error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                catch (Exception e) { error = e.Message; }
                m_Text = result;
                m_Error = error;
                m_Done = true;
            });
        }

        public string url => m_Url;
        // As in Unity, a request is never done in the frame that made it.
        public bool isDone => m_Done && Engine.frame > m_Frame;
        // The body of a successful answer; "" before it arrives and on failure.
        public string text => m_Done ? m_Text : "";
        // Null until done and on success; else the status ("404 Not Found") or why the request failed.
        public string error => m_Done ? m_Error : null;
        // Unity frees the request's native buffers here; this stand-in holds none.
        public void Dispose() { }
    }
}
