namespace GCamator.Classes.Models
{
    /// <summary>
    /// A question of the F.A.Q. sheet; Build numbers the items in the order they are built.
    /// </summary>
    public class Faq
    {
        static int count;

        public int Number { get; private set; }
        public string Question { get; set; }
        public string Answer { get; set; }

        public Faq Build()
        {
            Number = ++count;
            return this;
        }

        public static void Reset()
        {
            count = 0;
        }
    }
}
