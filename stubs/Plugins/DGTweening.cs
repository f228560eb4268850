// Stand-in for the DOTween library's namespace (not the library): Tutorial names it and calls
// nothing from it.
namespace DG.Tweening { }
