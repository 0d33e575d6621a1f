using GCamator.Classes.Interface;

namespace GCamator.Classes.Models
{
    /// <summary>
    /// A maker's header in the gcam list.
    /// </summary>
    public class GcamsHeader : IGcamListItem
    {
        public int LogoId { get; set; }
        public string Name { get; set; }

        public int ViewType => 1;
    }
}
