// Stand-in for the tk2d 2D toolkit (a renderer): sprites, sliced sprites and text meshes keep what
// the scripts set on them; nothing is drawn.
using UnityEngine;

public class tk2dSpriteDefinition
{
    public string name;
}

public class tk2dBaseSprite : Component
{
    public bool FlipX;
    public tk2dSpriteDefinition CurrentSprite = new tk2dSpriteDefinition();
    public void SetSprite(string name) { CurrentSprite = new tk2dSpriteDefinition { name = name }; }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSlicedSprite : tk2dBaseSprite
{
    public Vector2 dimensions;
}

public class tk2dTextMesh : Component
{
    public string text = "";
    public Color color = new Color(1, 1, 1, 1);
    public bool useGradient;
}
