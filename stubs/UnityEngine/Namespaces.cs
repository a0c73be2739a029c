// Stand-in for the Unity namespaces that the app's scripts import but use nothing from.
namespace UnityEngine.UI { static class Namespace { } }
namespace UnityEngine.Audio { static class Namespace { } }
