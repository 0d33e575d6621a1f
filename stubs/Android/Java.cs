// Stand-in for the Java types the Xamarin bindings expose: Java.Lang.Object, the base of bound
// classes and listeners, and Java.IO.File over a path on this machine.
namespace Java.Lang
{
    public class Object { }
}

namespace Java.IO
{
    public class File
    {
        readonly string path;
        public File(string path) { this.path = path; }
        public string Name => System.IO.Path.GetFileName(path);
        public string AbsolutePath => System.IO.Path.GetFullPath(path);
    }
}
