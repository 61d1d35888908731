// Stand-in for the in-house engine PolygonHead: the camera, the data channels, the render manager
// and the GUI effect keep what they are given; drawing is done by no renderer here.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PolygonHead
{
    /// <summary>The buffer that the update thread writes and the render thread reads.</summary>
    public enum DataChannel
    {
        None,
        A,
        B,
        C
    }

    public class Camera
    {
        private Vector3 mPosition;
        private Vector3 mDirection;
        private Vector3 mUp;
        private float mFieldOfView;
        private float mAspectRatio;
        private float mNearPlane;
        private float mFarPlane;

        public Camera(Vector3 iPosition, Vector3 iDirection, Vector3 iUp, float iFieldOfView, float iAspectRatio, float iNearPlane, float iFarPlane)
        {
            mPosition = iPosition;
            mDirection = iDirection;
            mUp = iUp;
            mFieldOfView = iFieldOfView;
            mAspectRatio = iAspectRatio;
            mNearPlane = iNearPlane;
            mFarPlane = iFarPlane;
        }
    }

    public class RenderManager
    {
        private static readonly RenderManager sSingelton = new RenderManager();

        public static RenderManager Instance { get { return sSingelton; } }

        public VertexDeclaration CreateVertexDeclaration(VertexElement[] iElements)
        {
            return new VertexDeclaration(null, iElements);
        }
    }
}

namespace PolygonHead.Effects
{
    public class GUIBasicEffect : Effect
    {
        public GUIBasicEffect(GraphicsDevice iDevice)
            : base(iDevice)
        {
        }

        public Vector4 Color { get; set; }
        public bool VertexColorEnabled { get; set; }
        public Matrix Transform { get; set; }
        public Texture2D Texture { get; set; }
        public bool TextureEnabled { get; set; }
        public Vector2 TextureOffset { get; set; }
        public Vector2 TextureScale { get; set; }
        public Texture2D OverlayTexture { get; set; }
        public bool OverlayTextureEnabled { get; set; }
        public Vector4 OverlayTint { get; set; }
        public float Saturation { get; set; }
    }
}
