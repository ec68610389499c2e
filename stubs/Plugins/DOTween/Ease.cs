// Stand-in for DOTween: only the easing names the scripts pass on.
namespace DG.Tweening
{
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, OutBack, InBack }
}
