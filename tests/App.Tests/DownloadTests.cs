using Android.Widget;
using GCamator;
using GCamator.Classes.Local;
using GCamator.Classes.Models;
using StandIn;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Xunit;

namespace App.Tests
{
    [Collection("app")]
    public class DownloadTests
    {
        /// <summary>
        /// Where a finished download should land; tests check that it exists and compare its bytes.
        /// </summary>
        static string Apk(Device phone) => Path.Combine(phone.StorageFolder, "external", "files", "GCamator", "gcam.apk");

        /// <summary>
        /// Sees waits up to ten seconds for the card's model name before the card is opened and its
        /// download button tapped.
        /// </summary>
        static void StartOwnDownload(Device phone)
        {
            Assert.True(phone.Sees("#ModelName"));
            phone.Tap("GcamViewExpandFrame");
            phone.Tap("DownloadButton");
        }

        [Fact]
        public async Task Allowed_StopTextAndBar_SuccessPopup_InstallStartsTheInstaller_SecondTimeAsksNoMore()
        {
            // Android 7.0, the first level where a file URI in an intent throws.
            using var phone = Phone.Start(d => d.SdkLevel = 24);
            // The download starts before the permission is answered: the interstitial is logged,
            // and the button reads Stop with the bar shown while the read-storage question waits.
            StartOwnDownload(phone);
            Assert.Contains("interstitial shown", phone.Log);
            Assert.Contains("#DownloadButton \"Stop\"", phone.Screen());
            Assert.Contains("#downloadProgress", phone.Screen());
            Assert.True(phone.RunUntil(() => phone.Log.Any(l => l.StartsWith("permission question: android.permission.READ_EXTERNAL_STORAGE"))));

            phone.AnswerPermissions(true);
            Assert.True(phone.Sees("#popup_title \"Success\""));
            Assert.Contains("#DownloadButton \"Download\"", phone.Screen());
            Assert.DoesNotContain("#downloadProgress", phone.Screen());
            // Every cursor the app opened during the download must be closed again.
            Assert.Equal(0, phone.OpenCursors);
            var served = await new HttpClient().GetByteArrayAsync(Const.GetDownloadUrl(3));
            Assert.Equal(served, File.ReadAllBytes(Apk(phone)));

            // On SDK level 24 the installer must get a content URI from the app's file provider,
            // and the popup closes.
            phone.Tap("Install");
            Assert.True(phone.RunUntil(() => phone.Log.Contains(
                "intent: android.intent.action.INSTALL_PACKAGE content://com.gcamator.app.fileprovider/gcam.apk application/vnd.android.package-archive")));
            Assert.DoesNotContain("#popup_title", phone.Screen());

            // The second tap shows Success again, yet the whole test logs one question and one
            // interstitial, so a repeat asks and advertises nothing.
            phone.Tap("DownloadButton");
            Assert.True(phone.Sees("#popup_title \"Success\""));
            phone.Tap("Cancel");
            Assert.True(phone.RunUntil(() => !phone.Screen().Contains("#popup_title")));
            Assert.Single(phone.Log, l => l.StartsWith("permission question"));
            Assert.Single(phone.Log, l => l == "interstitial shown");
        }

        [Fact]
        public void DeniedOrStoppedDuringTheQuestion_RollsTheButtonAndBarBack_AndFetchesNothing()
        {
            using var phone = Phone.Start();
            StartOwnDownload(phone);
            Assert.True(phone.RunUntil(() => phone.Log.Any(l => l.StartsWith("permission question"))));

            phone.AnswerPermissions(false);
            Assert.True(phone.Sees("#DownloadButton \"Download\""));
            Assert.DoesNotContain("#downloadProgress", phone.Screen());
            phone.RunFor(1500);
            Assert.False(File.Exists(Apk(phone)));
            Assert.DoesNotContain("#popup_title", phone.Screen());

            // Start then Stop at once: the start's question is still logged, making two, and
            // allowing it afterwards fetches nothing.
            phone.Tap("DownloadButton");
            phone.Tap("DownloadButton");
            Assert.True(phone.RunUntil(() => phone.Log.Count(l => l.StartsWith("permission question")) == 2));
            phone.AnswerPermissions(true);
            phone.RunFor(1500);
            Assert.Contains("#DownloadButton \"Download\"", phone.Screen());
            Assert.False(File.Exists(Apk(phone)));
            Assert.DoesNotContain("#popup_title", phone.Screen());
        }

        [Fact]
        public void MissingApk_ShowsTheFailurePopup_AndTheRowStartsOver()
        {
            // Both storage permissions are granted up front, so no question needs answering.
            using var phone = Phone.Start(d => d.Granted.UnionWith(new[]
            {
                Android.Manifest.Permission.ReadExternalStorage, Android.Manifest.Permission.WriteExternalStorage,
            }));
            phone.OpenList();
            // The maker tap jumps the list to the OnePlus header, so the first expand section and
            // download button on screen belong to that row, whose file is expected to be missing.
            phone.Tap("Oneplus");
            phone.Tap("expand_item_section");
            phone.Tap("download");
            Assert.Contains("#download \"Stop\"", phone.Screen());

            Assert.True(phone.Sees("#popup_text \"The download failed. Please try again.\""));
            Assert.Contains("#download \"Download\"", phone.Screen());
            Assert.DoesNotContain("#download_progress", phone.Screen());

            // The internet popup opens while the failure popup is still closing.
            phone.Loop.Send(() =>
            {
                phone.TapPopupCover();
                phone.SetNetwork(false);
            });
            phone.RunFor(400);
            Assert.Contains("#popup_title \"No internet\"", phone.Screen());
            Assert.DoesNotContain(phone.Log, l => l.StartsWith("crash"));
            Assert.False(phone.Ended);
        }

        /// <summary>
        /// A 40 MB download served slowly from here: the percentage past 21 MB, then Stop.
        /// </summary>
        [Fact]
        public async Task StoppedWhileRunning_IsRemovedUnfinished_AndItsPercentageHoldsPast21MB()
        {
            // 40 << 20 is 41,943,040 bytes: 40 chunks of 1 MiB, one per 150 ms, about six seconds
            // in all.
            const int size = 40 << 20;
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var server = ServeSlowly(listener, size);
            var settings = Const.DownloadServerUrl;
            // Port 0 let the listener take a free port; the static URL must be restored because
            // app state outlives each test.
            Const.DownloadServerUrl = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/";
            try
            {
                using var phone = Phone.Start();
                phone.OpenList();
                phone.Tap("expand_item_section");
                phone.Tap("download");
                Assert.True(phone.RunUntil(() => phone.Log.Any(l => l.StartsWith("permission question"))));
                phone.AnswerPermissions(true);

                var gcam = (Gcam)phone.Items()[1];
                // 22 << 20 is 23,068,672 bytes; times 100 that is 2,306,867,200, past
                // int.MaxValue, which an int product crosses at 21,474,837 bytes, so the expected
                // percentage is computed in long.
                Assert.True(phone.RunUntil(() => gcam.DownloadedBytes > 22 << 20, 15000));
                // One call on the app's loop, so bytes, percentage and bar describe the same
                // moment.
                var (bytes, percentage, bar) = phone.Loop.Call(() =>
                {
                    var progress = phone.Find<ProgressBar>(Resource.Id.download_progress);
                    return (gcam.DownloadedBytes, gcam.DownloadProgressPercentage, (progress.Max, progress.Progress));
                });
                Assert.Equal((int)(bytes * 100L / size), percentage);
                // Just past 22 of 40 MiB is 55 percent; 99 caps it as unfinished.
                Assert.InRange(percentage, 53, 99);
                // The bar counts bytes: Max is the full size, Progress the bytes received.
                Assert.Equal((size, bytes), bar);

                phone.Tap("Stop");
                Assert.Contains("#download \"Download\"", phone.Screen());
                Assert.True(phone.Sees("#popup_text \"The download failed. Please try again.\""));
                phone.RunFor(300);
                Assert.False(File.Exists(Apk(phone)));
                Assert.Equal(0, phone.OpenCursors);
            }
            finally
            {
                Const.DownloadServerUrl = settings;
                listener.Stop();
                await server;
            }
        }

        /// <summary>
        /// Answers one HTTP request. It reads header lines up to the blank one or the stream's end,
        /// and sends a head with the full length. It then sends zero-filled 1 MiB chunks with a 150
        /// ms pause after each.
        /// </summary>
        static async Task ServeSlowly(TcpListener listener, int size)
        {
            try
            {
                using var client = await listener.AcceptTcpClientAsync();
                using var stream = client.GetStream();
                using var request = new StreamReader(stream, leaveOpen: true);
                while (await request.ReadLineAsync() is { Length: > 0 }) { }
                await stream.WriteAsync(Encoding.ASCII.GetBytes($"HTTP/1.1 200 OK\r\nContent-Length: {size}\r\nConnection: close\r\n\r\n"));
                var chunk = new byte[1 << 20];
                for (int sent = 0; sent < size; sent += chunk.Length)
                {
                    await stream.WriteAsync(chunk);
                    await Task.Delay(150);
                }
            }
            catch (Exception e) when (e is IOException or SocketException or ObjectDisposedException)
            {
            }
        }
    }
}
