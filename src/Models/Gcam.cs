using GCamator.Classes.Interface;

namespace GCamator.Classes.Models
{
    /// <summary>
    /// One gcam build for a phone, with the list row's expand and download state.
    /// </summary>
    public class Gcam : IGcamListItem
    {
        public int Id { get; set; }
        public string Manufacturer { get; set; }
        public string Model { get; set; }
        public string AndroidVersion { get; set; }
        public string AppVersion { get; set; }
        public string ManufacturerLowerString { get; set; }

        public bool IsExpanded { get; set; }
        public bool IsDownloadStarted { get; set; }
        public long DownloadId { get; set; }
        public int SizeBytes { get; set; }
        public int DownloadedBytes { get; set; }
        public int DownloadProgressPercentage { get; set; }

        public int ViewType => 0;
    }
}
