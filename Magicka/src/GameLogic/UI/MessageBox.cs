/*
 * Base of the centred dialogs. The first instance builds the effect, texture and unit quad, which
 * every dialog then shares, while each instance keeps its own centre, size, fade and message. Show
 * and Kill only flip the dead flag. Draw turns that flag into a fade each frame, so a killed
 * dialog goes on drawing until it has faded out. Draw then scales the quad to mSize at mCenter and
 * draws the message below its top edge.
 */
using Magicka.GameLogic.Controls;
using Magicka.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using PolygonHead;
using PolygonHead.Effects;

namespace Magicka.GameLogic.UI
{
    /// <summary>
    /// A dialog in the middle of the screen: a parchment quad with a message, fading in when shown
    /// and out when killed. The input handlers do nothing unless a dialog overrides them. Draw
    /// leaves the shared effect begun, for the dialog to draw its items and end it.
    /// </summary>
    abstract class MessageBox
    {
        /// <summary>
        /// These four are set once, by the first constructor, under the single null check on the
        /// effect, and every later dialog reuses them.
        /// </summary>
        protected static GUIBasicEffect sGUIBasicEffect;
        protected static Texture2D sTexture;
        protected static VertexBuffer sVertexBuffer;
        protected static VertexDeclaration sVertexDeclaration;

        protected Vector2 mCenter;
        protected Vector2 mSize;
        protected float mAlpha;
        protected Text mMessage;
        /// <summary>
        /// Starts true, so a new dialog's alpha stays at 0 until Show is called.
        /// </summary>
        private bool mDead = true;

        protected MessageBox(string iMessage)
        {
            GraphicsDevice device = Game.Instance.GraphicsDevice;
            if (sGUIBasicEffect == null)
            {
                sGUIBasicEffect = new GUIBasicEffect(device);
                sTexture = Game.Instance.Content.Load<Texture2D>("UI/Menu/MessageBox");
                // A unit quad centred on the origin: a Vector2 position and a Vector2 UV each.
                Vector4[] vertices = new Vector4[]
                {
                    new Vector4(-0.5f, -0.5f, 0f, 0f),
                    new Vector4(+0.5f, -0.5f, 1f, 0f),
                    new Vector4(+0.5f, +0.5f, 1f, 1f),
                    new Vector4(-0.5f, +0.5f, 0f, 1f),
                };
                // Four vertices of 16 bytes each (two Vector2s). The same 16 is the stride that
                // Draw passes to SetSource.
                sVertexBuffer = new VertexBuffer(device, 4 * 16, BufferUsage.WriteOnly);
                sVertexBuffer.SetData<Vector4>(vertices);
                // Position at byte 0 and UV at byte 8 match the X,Y and Z,W halves of each Vector4
                // above.
                sVertexDeclaration = RenderManager.Instance.CreateVertexDeclaration(new VertexElement[]{
                    new VertexElement(0,0,VertexElementFormat.Vector2,VertexElementMethod.Default,VertexElementUsage.Position,0),
                    new VertexElement(0,8,VertexElementFormat.Vector2,VertexElementMethod.Default,VertexElementUsage.TextureCoordinate,0),
                });
            }

            // This class sets the centre only here, so it follows the viewport as it was when the
            // dialog was made.
            mCenter = new Vector2(device.Viewport.Width * 0.5f, device.Viewport.Height * 0.5f);
            mSize = new Vector2(512f, 512f);
            // Centre-aligned, so the x that Draw passes is the middle of each line.
            mMessage = new Text(256, FontBig, TextAlign.Center, false);
            mMessage.SetText(iMessage);
        }

        /// <summary>
        /// Looked up on each use rather than stored, but FontManager makes this font once and
        /// returns that same one every time.
        /// </summary>
        public BitmapFont FontBig
        {
            get { return FontManager.Instance.GetFont(MagickaFont.MenuOption); }
        }

        /// <summary>True while the dialog is not shown.</summary>
        public bool Dead
        {
            get { return mDead; }
        }

        public virtual void Show()
        {
            mDead = false;
        }

        public virtual void Kill()
        {
            mDead = true;
        }

        public virtual void LanguageChanged()
        {
        }

        public virtual void OnTextInput(char iChar)
        {
        }

        public virtual void OnMove(Controller iSender, ControllerDirection iDirection)
        {
        }

        public virtual void OnSelect(Controller iSender)
        {
        }

        public virtual void OnMouseMove(MouseState iNewState, MouseState iOldState)
        {
        }

        public virtual void OnMouseClick(MouseState iNewState, MouseState iOldState)
        {
        }

        /// <summary>
        /// Must run every frame, even after Kill, because the fade-out only advances here. At 1/60
        /// s a frame, alpha moves by 4/60 ≈ 0.067, so it takes 15 frames to go from 0 to 1.
        /// </summary>
        public virtual void Draw(float iDeltaTime)
        {
            // Fades in over a quarter of a second while shown, and out as fast once killed.
            mAlpha = MathHelper.Clamp(mAlpha + (mDead ? -4f : 4f) * iDeltaTime, 0f, 1f);

            // Scales the unit quad by mSize and moves it to mCenter. On a 1280x720 viewport the
            // 512x512 quad spans x 384 to 896 and y 104 to 616.
            Matrix transform = Matrix.Identity;
            transform.M11 = mSize.X;
            transform.M22 = mSize.Y;
            transform.M41 = mCenter.X;
            transform.M42 = mCenter.Y;
            sGUIBasicEffect.Transform = transform;
            sGUIBasicEffect.Color = new Vector4(1f, 1f, 1f, mAlpha);
            sGUIBasicEffect.Texture = sTexture;
            sGUIBasicEffect.TextureEnabled = true;
            sGUIBasicEffect.VertexColorEnabled = false;
            // Stride 16 matches the vertex layout, and 0 is the byte offset into the buffer.
            sGUIBasicEffect.GraphicsDevice.Vertices[0].SetSource(sVertexBuffer, 0, 16);
            sGUIBasicEffect.GraphicsDevice.VertexDeclaration = sVertexDeclaration;

            sGUIBasicEffect.Begin();
            sGUIBasicEffect.CurrentTechnique.Passes[0].Begin();
            // A fan of two triangles over the four corners makes one quad.
            sGUIBasicEffect.GraphicsDevice.DrawPrimitives(PrimitiveType.TriangleFan, 0, 2);

            // The text keeps mAlpha, so it fades in step with the parchment.
            sGUIBasicEffect.Color = new Vector4(Defines.MESSAGEBOX_COLOR_DEFAULT.X, Defines.MESSAGEBOX_COLOR_DEFAULT.Y, Defines.MESSAGEBOX_COLOR_DEFAULT.Z, mAlpha);
            // The text sits one line height below the top edge. With MenuOption's 30-pixel lines
            // and a centre y of 360, that is 360 - 256 + 30 = 134.
            mMessage.Draw(sGUIBasicEffect, mCenter.X, mCenter.Y - mSize.Y * 0.5f + FontBig.LineHeight);
        }
    }
}
