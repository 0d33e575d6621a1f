// Stand-in for Android.App: the activity (content view, back, permissions, UI thread), the
// [Activity] attribute the launcher looks for, and DownloadManager, which really fetches over
// HTTP into the app's external files folder.
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.OS;
using Android.Views;
using Android.Widget;
using StandIn;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
        public string Label { get; set; }
    }

    public class Activity : Context
    {
        FrameLayout window;
        internal View Content { get; private set; }

        public LayoutInflater LayoutInflater => LayoutInflater.FromContext(this);
        public IWindowManager WindowManager { get; } = new Window();

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        internal void Create() => OnCreate(null);

        public void SetContentView(View view)
        {
            window ??= new FrameLayout(this);
            window.RemoveAllViews();
            window.AddView(view);
            Content = view;
        }

        public virtual void OnBackPressed() => Finish();
        /// <summary>
        /// Ends Device.Current entirely. On Android, Finish closes only this activity.
        /// </summary>
        public void Finish() => Device.Current.End("activity finished");

        public void RequestPermissions(string[] permissions, int requestCode) => Device.Current.Ask(this, permissions, requestCode);
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }

        public void RunOnUiThread(Action action)
        {
            if (Device.Current.Loop.IsCurrent)
                action();
            else
                Device.Current.Loop.Post(_ => action(), null);
        }

        class Window : IWindowManager
        {
            public Display DefaultDisplay { get; } = new();
        }
    }

    [Flags]
    public enum DownloadNetwork { Mobile = 1, Wifi = 2 }

    public enum DownloadStatus { Pending = 1, Running = 2, Paused = 4, Successful = 8, Failed = 16 }

    public class DownloadManager
    {
        static readonly HttpClient http = new();
        readonly Dictionary<long, Job> jobs = new();
        long lastId;
        internal int OpenCursors;

        class Job
        {
            public string Path;
            public long Done, Total = -1;
            public DownloadStatus Status = DownloadStatus.Pending;
            public readonly CancellationTokenSource Cancel = new();
        }

        /// <summary>
        /// Runs the fetch on a thread-pool task in this process and ignores the allowed-network and
        /// metered settings. Android hands the job to its system download service.
        /// </summary>
        public long Enqueue(Request request)
        {
            var job = new Job { Path = request.Destination };
            long id;
            lock (jobs)
                jobs[id = ++lastId] = job;
            _ = Task.Run(() => Fetch(request.Uri.ToString(), job));
            return id;
        }

        static async Task Fetch(string url, Job job)
        {
            try
            {
                using var response = await http.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, job.Cancel.Token);
                if (!response.IsSuccessStatusCode)
                {
                    job.Status = DownloadStatus.Failed;
                    return;
                }
                job.Total = response.Content.Headers.ContentLength ?? -1;
                job.Status = DownloadStatus.Running;
                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(job.Path));
                await using (var file = File.Create(job.Path))
                await using (var body = await response.Content.ReadAsStreamAsync(job.Cancel.Token))
                {
                    var buffer = new byte[81920];
                    int read;
                    while ((read = await body.ReadAsync(buffer, job.Cancel.Token)) > 0)
                    {
                        await file.WriteAsync(buffer.AsMemory(0, read), job.Cancel.Token);
                        job.Done += read;
                    }
                }
                job.Status = DownloadStatus.Successful;
            }
            catch (Exception) when (job.Cancel.IsCancellationRequested)
            {
                File.Delete(job.Path);
            }
            catch (Exception)
            {
                job.Status = DownloadStatus.Failed;
            }
        }

        public ICursor InvokeQuery(Query query)
        {
            OpenCursors++;
            lock (jobs)
                return new Rows(this, query.Ids.Where(jobs.ContainsKey).Select(id => jobs[id]).Select(j => new Dictionary<string, long>
                {
                    ["bytes_so_far"] = j.Done, ["total_size"] = j.Total, ["status"] = (long)j.Status,
                }).ToList());
        }

        /// <summary>Cancels the downloads, deletes what they wrote and forgets them.</summary>
        public int Remove(params long[] ids)
        {
            lock (jobs)
                foreach (var id in ids)
                    if (jobs.Remove(id, out var job))
                    {
                        job.Cancel.Cancel();
                        File.Delete(job.Path);
                    }
            // Returns the number of ids passed, unknown ones included. Android returns how many
            // downloads were actually removed.
            return ids.Length;
        }

        class Rows : ICursor
        {
            readonly DownloadManager manager;
            readonly List<Dictionary<string, long>> rows;
            readonly List<string> columns = new() { "bytes_so_far", "total_size", "status" };
            int position = -1;
            bool closed;
            public Rows(DownloadManager manager, List<Dictionary<string, long>> rows) { this.manager = manager; this.rows = rows; }
            public bool MoveToFirst() => (position = 0) < rows.Count;
            public int GetColumnIndex(string columnName) => columns.IndexOf(columnName);
            public int GetInt(int columnIndex) => closed ? throw new InvalidOperationException("the cursor is closed") : (int)rows[position][columns[columnIndex]];

            public void Close()
            {
                if (!closed)
                    manager.OpenCursors--;
                closed = true;
            }
        }

        public class Request
        {
            internal Net.Uri Uri { get; }
            internal string Destination { get; private set; }
            public Request(Net.Uri uri) { Uri = uri; }
            public Request SetAllowedNetworkTypes(DownloadNetwork flags) => this;
            public Request SetAllowedOverMetered(bool allow) => this;

            public Request SetDestinationInExternalFilesDir(Context context, string dirType, string subPath)
            {
                Destination = System.IO.Path.Combine(context.GetExternalFilesDir(dirType).AbsolutePath, subPath);
                return this;
            }
        }

        public class Query
        {
            internal long[] Ids { get; private set; } = Array.Empty<long>();
            public Query SetFilterById(params long[] ids) { Ids = ids; return this; }
        }
    }
}
