// Stand-in for DOTween (Demigiant's tween engine): the client only imports the namespace.
namespace DG.Tweening
{
}
