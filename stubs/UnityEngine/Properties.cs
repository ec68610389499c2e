// Stand-in for the Unity engine: the third-party stand-ins time their animations on the frame loop.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Plugins")]
