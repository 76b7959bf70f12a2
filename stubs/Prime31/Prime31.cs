// Stand-in for the Prime31 plug-ins: the game only imports their namespace (its store and social calls go through its own wrappers).
namespace Prime31
{
}
