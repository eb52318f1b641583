// Stand-in for namespaces the game's scripts import but never use (DOTween, FullSerializer and
// its fsSupport, and a Data namespace), so they build without those packages. Not the real
// packages: each namespace holds only an empty marker type, since a namespace needs a type to exist.
namespace DG.Tweening { public static class ImportedOnly { } }
namespace FullSerializer { public static class ImportedOnly { } }
namespace fsSupport { public static class ImportedOnly { } }
namespace Data { public static class ImportedOnly { } }
