// A placeholder: the real component holds the animated sprite sheet the world is drawn with, and
// the renderer is not rebuilt here, so it holds nothing.
using UnityEngine;

public class AnimatedTextureAtlas : MonoBehaviour
{
}
