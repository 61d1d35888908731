/*
 * Shows on-screen hints that pair a controller button glyph with a localized label. Each hint
 * fades in and out, and cross-fades when its label, position or mirroring changes. Callers use the
 * shared Instance to activate, deactivate or kill hints by ButtonChar, which maps key values 800
 * to 815 onto sixteen ButtonData slots. Each frame, Update advances every slot's fade timer and
 * queues the RenderData for the given data channel in the current scene. RenderData.Draw then
 * draws a background strip for each visible slot, followed by a blended pass for the key glyph and
 * label text.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Magicka.Localization;
using Magicka.Graphics.Effects;
using Magicka.GameLogic.GameStates;
using PolygonHead;
using ButtonPosition = Magicka.Graphics.ActionButtonNotifier.ButtonPosition;
using Magicka.Misc;

namespace Magicka.Graphics
{
    class ActionButtonNotifier
    {
        /// <summary>
        /// Used twice by ButtonPosition: once to pick an anchor on the screen, and once to nudge
        /// the hint 32 px away from that anchor.
        /// </summary>
        public enum ButtonOffset
        { Center, Top, Bottom, Left, Right }

        /// <summary>
        /// Identifies where a hint sits. ActivateButton compares it with Equals to decide whether a
        /// change needs a cross-fade.
        /// </summary>
        public struct ButtonPosition : IEquatable<ActionButtonNotifier.ButtonPosition>
        {
            public ActionButtonNotifier.ButtonOffset ScreenPosition;
            public ActionButtonNotifier.ButtonOffset Offset;

            #region IEquatable<ButtonPosition> Members

            public bool Equals(ActionButtonNotifier.ButtonPosition other)
            {
                return this.ScreenPosition == other.ScreenPosition && this.Offset == other.Offset;
            }

            #endregion
        }

        /// <summary>
        /// Created lazily by Instance; all hints live in this one object.
        /// </summary>
        private static ActionButtonNotifier mSingelton;
        private static volatile object mSingeltonLock = new object();

        // Button actions
        public static readonly int BACKLOCHASH = Helper.GetHashCodeCustom("#menu_back");
        /// <summary>
        /// Localization key hashes for common actions, passed as iText to the int overload of
        /// ActivateButton, which resolves them through LanguageManager.
        /// </summary>
        public static readonly int SELECTLOCHASH = Helper.GetHashCodeCustom("#menu_select");
        public static readonly int HOSTLOCHASH = Helper.GetHashCodeCustom("#menu_opt_online_01");
        public static readonly int JOINLOCHASH = Helper.GetHashCodeCustom("#menu_opt_online_03");
        public static readonly int DISCONNECTLOCHASH = Helper.GetHashCodeCustom("#network_10");
        public static readonly int KICK = Helper.GetHashCodeCustom("#network_06");
        public static readonly int QUITLOCHASH = Helper.GetHashCodeCustom("#menu_main_07");
        public static readonly int OPENLOCHASH = Helper.GetHashCodeCustom("#menu_open");
        public static readonly int CLOSELOCHASH = Helper.GetHashCodeCustom("#menu_close");

        // Button positions
        public static readonly ButtonPosition BOTTOMRIGHT = new ButtonPosition() { ScreenPosition = ActionButtonNotifier.ButtonOffset.Bottom, Offset = ActionButtonNotifier.ButtonOffset.Right };

        /// <summary>
        /// Ready-made positions combining an anchor (first word) with a 32 px nudge (second word).
        /// </summary>
        public static readonly ButtonPosition BOTTOMBOTTOM = new ButtonPosition() { ScreenPosition = ActionButtonNotifier.ButtonOffset.Bottom, Offset = ActionButtonNotifier.ButtonOffset.Bottom };

        public static readonly ButtonPosition BOTTOMLEFT = new ButtonPosition() { ScreenPosition = ActionButtonNotifier.ButtonOffset.Bottom, Offset = ActionButtonNotifier.ButtonOffset.Left };

        public static readonly ButtonPosition BOTTOMTOP = new ButtonPosition() { ScreenPosition = ActionButtonNotifier.ButtonOffset.Bottom, Offset = ActionButtonNotifier.ButtonOffset.Top };

        public static readonly ButtonPosition CENTERRIGHT = new ButtonPosition() { ScreenPosition = ActionButtonNotifier.ButtonOffset.Center, Offset = ActionButtonNotifier.ButtonOffset.Right };

        public static readonly ButtonPosition CENTERBOTTOM = new ButtonPosition() { ScreenPosition = ActionButtonNotifier.ButtonOffset.Center, Offset = ActionButtonNotifier.ButtonOffset.Bottom };


        /// <summary>
        /// Fade duration in seconds: Alpha is Time divided by this, so a full fade-in or fade-out
        /// takes 0.30 s.
        /// </summary>
        private static readonly float WAITTIME = 0.30f;

        /// <summary>
        /// Double-checked locking: the outer null test skips the lock once the instance exists, and
        /// the inner test stops two threads that both passed the outer test from each creating one.
        /// </summary>
        public static ActionButtonNotifier Instance
        {
            get
            {
                if (ActionButtonNotifier.mSingelton == null)
                {
                    lock (ActionButtonNotifier.mSingeltonLock)
                    {
                        if (ActionButtonNotifier.mSingelton == null)
                        {                            
                            ActionButtonNotifier.mSingelton = new ActionButtonNotifier();
                        }
                    }
                }
                return ActionButtonNotifier.mSingelton;
            }
        }

        /// <summary>
        /// Converts a ButtonPosition to pixels in two steps. First it picks the anchor: top or
        /// bottom sit 80 px in from that edge, horizontally centred; left or right sit on that
        /// edge, vertically centred. Then it shifts the anchor 32 px in the Offset direction.
        /// Example on a 1280x720 screen, BOTTOMRIGHT: Bottom gives (640, 720 - 80 = 640), and Right
        /// adds 32 to X, giving (672, 640).
        /// </summary>
        public static void ButtonPositionToVector2(ButtonPosition iButton, out Vector2 iPosition)
        {
            iPosition = new Vector2();

            Vector2 screenSize = new Vector2(PolygonHead.RenderManager.Instance.ScreenSize.X, PolygonHead.RenderManager.Instance.ScreenSize.Y);
            float offset = 80;
            float halfOffset = 32;

            switch (iButton.ScreenPosition)
            {
                case ButtonOffset.Top:
                    iPosition.X = screenSize.X * 0.5f;
                    iPosition.Y = offset;
                    break;
                case ButtonOffset.Bottom:
                    iPosition.X = screenSize.X * 0.5f;
                    iPosition.Y = screenSize.Y - offset;
                    break;
                case ButtonOffset.Left:
                    iPosition.X = 0;
                    iPosition.Y = screenSize.Y * 0.5f;
                    break;
                case ButtonOffset.Right:
                    iPosition.X = screenSize.X;
                    iPosition.Y = screenSize.Y * 0.5f;
                    break;
                case ButtonOffset.Center:
                    iPosition.X = screenSize.X * 0.5f;
                    iPosition.Y = screenSize.Y * 0.5f;
                    break;
            }

            switch (iButton.Offset)
            {
                case ButtonOffset.Top:
                    iPosition.Y = iPosition.Y - halfOffset;
                    break;
                case ButtonOffset.Bottom:
                    iPosition.Y = iPosition.Y + halfOffset;
                    break;
                case ButtonOffset.Left:
                    iPosition.X = iPosition.X - halfOffset;
                    break;
                case ButtonOffset.Right:
                    iPosition.X = iPosition.X + halfOffset;
                    break;
                case ButtonOffset.Center:
                    break;
            }

        }

        /// <summary>
        /// Fills all sixteen slots, one per ButtonChar value from 800 up, and one RenderData per
        /// data channel. Each RenderData builds GPU resources, so this runs once, on the first
        /// access to Instance.
        /// </summary>
        private ActionButtonNotifier()
        {
            // Setup the button data
            for (int i = 0; i < this.mActionButtons.Length; ++i)
            {
                // Slot i holds key 800 + i, which is the same offset the other methods subtract to
                // find a slot. Each label starts as the enum name until ActivateButton supplies
                // text.
                ButtonChar bC =(ButtonChar)((ushort)(i + 800));
                this.mActionButtons[i] = new ButtonData(bC);
                this.mActionButtons[i].SetText(bC.ToString());
            }

            // Setup the render data
            for (int i = 0; i < this.mRenderData.Length; ++i)
            {
                this.mRenderData[i] = new RenderData(this);
            }
        }

        public void ActivateButton(ButtonChar iKey, ButtonPosition? iPosition, int iText)
        {
            this.ActivateButton(iKey, iPosition, iText, false);
        }

        /// <summary>
        /// Looks up the localized string for the hash in iText, then defers to the string overload.
        /// </summary>
        public void ActivateButton(ButtonChar iKey, ButtonPosition? iPosition, int iText, bool iMirrored)
        {
            string locString = LanguageManager.Instance.GetString(iText);
            this.ActivateButton(iKey, (ButtonPosition?)iPosition, locString, iMirrored);
        }

        /// <summary>
        /// Called every frame by most callers. If text, mirroring and position all match what is
        /// already shown, the hint simply stays or fades in. Otherwise CrossOver is set,
        /// ButtonData.Update fades the current hint out, and the new values are swapped in once
        /// Alpha reaches zero. The hint then fades back in because Active is true. A key outside
        /// 800 to 815 throws IndexOutOfRangeException, and a null iText throws in the NewText
        /// setter.
        /// </summary>
        public void ActivateButton(ButtonChar iKey, ButtonPosition? iPosition, string iText, bool iMirrored)
        {
            int index = (ushort)iKey - 800;
            // A null iPosition never matches here; the else branch then keeps the current position.
            if (iText == this.mActionButtons[index].Text && iMirrored == this.mActionButtons[index].Mirrored && iPosition.HasValue && iPosition.Value.Equals(this.mActionButtons[index].Position))
            {
                this.mActionButtons[index].Active = true;
                // Clearing CrossOver here cancels a pending swap if the caller returns to the
                // values already on screen.
                this.mActionButtons[index].CrossOver = false;
            }
            else
            {
                this.mActionButtons[index].Active = true;
                this.mActionButtons[index].CrossOver = true;
                this.mActionButtons[index].NewText = iText;
                // A null position keeps the hint where it is, so only text or mirroring changes
                // trigger the cross-fade.
                this.mActionButtons[index].NewPosition = iPosition ?? this.mActionButtons[index].Position;
                this.mActionButtons[index].NewMirrored = iMirrored;
            }
        }

        /// <summary>
        /// Starts a fade-out over WAITTIME; the slot keeps its text and position for a later
        /// reactivation.
        /// </summary>
        public void DeactivateButton(ButtonChar iKey)
        {
            this.mActionButtons[(ushort)iKey - 800].Active = false;
        }

        public void DeactivateAll()
        {
            for (int i = 0; i < this.mActionButtons.Length; ++i)
            {
                this.mActionButtons[i].Active = false;
            }
        }

        /// <summary>
        /// Unlike DeactivateButton, this hides the hint on the next drawn frame with no fade, by
        /// zeroing both Time and Alpha.
        /// </summary>
        public void KillButton(ButtonChar iKey)
        {
            this.mActionButtons[(ushort)iKey - 800].Alpha = 0.0f;
            this.mActionButtons[(ushort)iKey - 800].Time = 0.0f;
            this.mActionButtons[(ushort)iKey - 800].Active = false;
        }

        /// <summary>
        /// Must run each frame for hints to fade and for anything to draw. The render data is
        /// queued, not drawn here. The cast means DataChannel values must index the three-entry
        /// mRenderData array.
        /// </summary>
        public void Update(DataChannel iDataChannel, float iDeltaTime)
        {
            for (int i = 0; i < this.mActionButtons.Length; ++i)
            {
                this.mActionButtons[i].Update(iDeltaTime);
            }

            GameStateManager.Instance.CurrentState.Scene.AddRenderableGUIObject(iDataChannel, this.mRenderData[(int)iDataChannel]);
        }

        /// <summary>
        /// Holds the GPU resources for one data channel. It reads the owner's slots when drawn, so
        /// all channels show the same hints.
        /// </summary>
        protected class RenderData : IRenderableGUIObject
        {
            public PolygonHead.Effects.GUIBasicEffect mGUIEffect;
            public NotifierButtonEffect mEffect;
            public VertexBuffer mVertexBuffer;
            public VertexDeclaration mVertexDeclaration;
            private ActionButtonNotifier mOwner;
            /// <summary>
            /// Builds a white GUI text effect and a 32 px tall triangle strip of 8 vertices. The
            /// strip runs from x = 64 down to 0 in three segments, with U running 1, 0.75, 0.5, 0.
            /// The strip texture is loaded later through AddLoadTask, so Draw must not run before
            /// the load tasks have.
            /// </summary>
            public RenderData(ActionButtonNotifier iOwner)
            {
                mOwner = iOwner;

                this.mGUIEffect = new PolygonHead.Effects.GUIBasicEffect(Magicka.Game.Instance.GraphicsDevice, null);
                this.mGUIEffect.SetScreenSize(PolygonHead.RenderManager.Instance.ScreenSize.X, PolygonHead.RenderManager.Instance.ScreenSize.Y);
                this.mGUIEffect.VertexColorEnabled = false;
                this.mGUIEffect.Color = new Vector4(1f, 1f, 1f, 1f);

                VertexPositionTexture[] quad = new VertexPositionTexture[8];
                VertexPositionTexture temp = new VertexPositionTexture();
                temp.Position.Z = 0.0f;
                temp.Position.X = 64;
                temp.Position.Y = 0;
                temp.TextureCoordinate.X = 1.0f;
                temp.TextureCoordinate.Y = 0.0f;
                quad[0] = temp;
                temp.Position.X = 64;
                temp.Position.Y = 32;
                temp.TextureCoordinate.X = 1.0f;
                temp.TextureCoordinate.Y = 1.0f;
                quad[1] = temp;
                temp.Position.X = 48;
                temp.Position.Y = 0;
                temp.TextureCoordinate.X = 0.75f;
                temp.TextureCoordinate.Y = 0.0f;
                quad[2] = temp;
                temp.Position.X = 48;
                temp.Position.Y = 32;
                temp.TextureCoordinate.X = 0.75f;
                temp.TextureCoordinate.Y = 1.0f;
                quad[3] = temp;
                temp.Position.X = 32;
                temp.Position.Y = 0;
                temp.TextureCoordinate.X = 0.5f;
                temp.TextureCoordinate.Y = 0.0f;
                quad[4] = temp;
                temp.Position.X = 32;
                temp.Position.Y = 32;
                temp.TextureCoordinate.X = 0.5f;
                temp.TextureCoordinate.Y = 1.0f;
                quad[5] = temp;
                temp.Position.X = 0;
                temp.Position.Y = 0;
                temp.TextureCoordinate.X = 0.0f;
                temp.TextureCoordinate.Y = 0.0f;
                quad[6] = temp;
                temp.Position.X = 0;
                temp.Position.Y = 32;
                temp.TextureCoordinate.X = 0.0f;
                temp.TextureCoordinate.Y = 1.0f;
                quad[7] = temp;
                this.mVertexBuffer = new VertexBuffer(Magicka.Game.Instance.GraphicsDevice, VertexPositionTexture.SizeInBytes * 8, BufferUsage.WriteOnly);
                this.mVertexBuffer.SetData<VertexPositionTexture>(quad);
                this.mVertexDeclaration = new VertexDeclaration(Magicka.Game.Instance.GraphicsDevice, VertexPositionTexture.VertexElements);

                // Creating the button effect takes the graphics device lock, keeping it from
                // clashing with other threads using the same device.
                lock (Magicka.Game.Instance.GraphicsDevice)
                {
                    this.mEffect = new NotifierButtonEffect(Magicka.Game.Instance.GraphicsDevice, Magicka.Game.Instance.Content);
                }

                Magicka.Game.Instance.AddLoadTask(delegate
                {
                    this.mEffect.Texture = Magicka.Game.Instance.Content.Load<Texture2D>("UI/HUD/NotifierButton");
                });
            }
            /// <summary>
            /// Draws in two passes. First it draws each visible slot's background strip with
            /// NotifierButtonEffect. Then, with alpha blending on, it draws each slot's key glyph
            /// and label through the GUI effect. Both passes use the same Alpha, so the strip and
            /// text fade together.
            /// </summary>
            public void Draw(float iDeltaTime)
            {
                // The strip pass sizes itself from the back buffer, while the text pass below uses
                // the render manager's screen size.
                PresentationParameters pp = this.mEffect.GraphicsDevice.PresentationParameters;

                Vector2 screenSize = new Vector2();
                screenSize.X = pp.BackBufferWidth;
                screenSize.Y = pp.BackBufferHeight;

                
                // White, with W replaced by each slot's Alpha inside the loop.
                Vector4 c = new Vector4();
                c.X = c.Y = c.Z = 1;

                mEffect.Color = new Vector4(1f, 1f, 1f, 1f);
                // The same 8-vertex strip is bound once and reused for every slot; only the effect
                // parameters change per slot.
                this.mEffect.GraphicsDevice.Vertices[0].SetSource(this.mVertexBuffer, 0, VertexPositionTexture.SizeInBytes);
                this.mEffect.GraphicsDevice.VertexDeclaration = this.mVertexDeclaration;
                this.mEffect.ScreenSize = screenSize;

                this.mEffect.Begin();
                this.mEffect.CurrentTechnique.Passes[0].Begin();

                for (int i = 0; i < this.mOwner.mActionButtons.Length; ++i)
                {
                    c.W = this.mOwner.mActionButtons[i].Alpha;
                    // Skips slots that are fully faded out, so inactive hints cost no draw call.
                    if (c.W > float.Epsilon)
                    {
                        this.mEffect.Color = c;
                        Vector2 pos; ActionButtonNotifier.ButtonPositionToVector2(this.mOwner.mActionButtons[i].Position, out pos);
                        // A mirrored hint flips X through a negative scale and shifts by 34 px to
                        // keep the background under the glyph. The flip reverses triangle winding,
                        // so the cull mode set just below is reversed for it too.
                        if (this.mOwner.mActionButtons[i].Mirrored)
                        {
                            this.mEffect.Scale = new Vector2(-1.0f, 1.0f);
                            pos.X += 34;
                        }
                        else
                        {
                            this.mEffect.Scale = new Vector2(1.0f, 1.0f);
                        }
                        this.mEffect.ScreenSize = screenSize;
                        // Passes the label's measured width so the effect can size the strip to
                        // fit the text.
                        this.mEffect.Width = this.mOwner.mActionButtons[i].Width;
                        this.mEffect.Position = pos;
                        
                        this.mEffect.GraphicsDevice.RenderState.CullMode = this.mOwner.mActionButtons[i].Mirrored ? CullMode.CullCounterClockwiseFace : CullMode.CullClockwiseFace;
                        // Parameters changed inside an active pass only reach the GPU after
                        // CommitChanges, so each slot needs this before its draw call.
                        this.mEffect.CommitChanges();
                        // Six triangles cover the 8-vertex strip (vertices minus two).
                        this.mEffect.GraphicsDevice.DrawPrimitives(PrimitiveType.TriangleStrip, 0, 6);
                    }
                }

                // Puts the cull mode back to CullCounterClockwiseFace after the per-slot changes
                // above.
                this.mEffect.GraphicsDevice.RenderState.CullMode = CullMode.CullCounterClockwiseFace;
                this.mEffect.CurrentTechnique.Passes[0].End();
                this.mEffect.End();




                // Blending must be on here, or the per-slot Alpha put into the effect colour would
                // not fade the text.
                this.mGUIEffect.GraphicsDevice.RenderState.AlphaBlendEnable = true;
                this.mGUIEffect.GraphicsDevice.RenderState.SourceBlend = Blend.SourceAlpha;
                this.mGUIEffect.GraphicsDevice.RenderState.DestinationBlend = Blend.InverseSourceAlpha;
                this.mGUIEffect.SetScreenSize(PolygonHead.RenderManager.Instance.ScreenSize.X, PolygonHead.RenderManager.Instance.ScreenSize.Y);
                this.mGUIEffect.Begin();
                this.mGUIEffect.CurrentTechnique.Passes[0].Begin();

                for (int i = 0; i < this.mOwner.mActionButtons.Length; ++i)
                {
                    if (mOwner.mActionButtons[i].Alpha > float.Epsilon)
                    {
                        this.mGUIEffect.Color = new Vector4(1f, 1f, 1f, mOwner.mActionButtons[i].Alpha);
                        // Glyph and label colours come from each Text's DefaultColor via vertex
                        // colours; the effect colour only contributes the fade alpha.
                        this.mGUIEffect.VertexColorEnabled = true;
                        this.mGUIEffect.CommitChanges();
                        mOwner.mActionButtons[i].Draw(this.mGUIEffect);
                    }
                }

                this.mGUIEffect.CurrentTechnique.Passes[0].End();
                this.mGUIEffect.End();
            }

            #region IRenderableGUIObject Members
            public int ZIndex
            {
                // Places the hints above GUI objects with a lower ZIndex.
                get { return 1001; }
            }
            #endregion
        }

        /// <summary>
        /// Sixteen slots, one for each ButtonChar value from 800 to 815, indexed by key minus 800.
        /// </summary>
        private ButtonData[] mActionButtons = new ButtonData[8 * 2];
        /// <summary>
        /// One render object per data channel, indexed by the DataChannel value in Update.
        /// </summary>
        private RenderData[] mRenderData = new RenderData[3];

        /// <summary>
        /// Per-key hint state. It holds the shown text, position and mirroring, plus the New*
        /// values that wait in the wings until a cross-fade reaches zero alpha.
        /// </summary>
        public class ButtonData
        {
            internal bool Active;
            public bool CrossOver;
            internal float Alpha;
            public bool Mirrored;
            internal float Time;
            internal float Width;
            private float mNewWidth;
            private string mNewText;
            private ButtonPosition mNewPosition;
            private bool mNewMirrored;
            private PolygonHead.Text mText;
            private PolygonHead.Text mKeyText;
            private string mCurrentText;
            private ActionButtonNotifier.ButtonPosition mPosition;
            private readonly ButtonChar mKey;
            private readonly PolygonHead.BitmapFont mFont;

            public ButtonData(ButtonChar iKey)
            {
                this.mKey = iKey;
                this.Active = false;
                this.CrossOver = false;
                this.Mirrored = false;
                this.mPosition = new ActionButtonNotifier.ButtonPosition() { ScreenPosition = ActionButtonNotifier.ButtonOffset.Center, Offset = ActionButtonNotifier.ButtonOffset.Center };
                this.Alpha = 0.0f;
                this.Time = 0.0f;
                // The key glyph is a one-character black Text. SetText(" ") gives it a single
                // slot, and the key's character code is then written straight into that slot.
                this.mKeyText = new Text(1, FontManager.Instance.GetFont(MagickaFont.Maiandra18), TextAlign.Left, false);
                this.mKeyText.DefaultColor = new Vector4(0.0f, 0.0f, 0.0f, 1.0f);
                this.mKeyText.SetText(" ");
                this.mKeyText.Characters[0] = (char)this.mKey;
                this.mFont = FontManager.Instance.GetFont(MagickaFont.Maiandra16);
                // The label holds up to 50 characters in white, with Width kept in step with the
                // shown text for layout.
                this.mText = new Text(50, this.mFont, TextAlign.Left, false);
                this.mText.DefaultColor = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
                this.mText.SetText(" ");
                this.mCurrentText = " ";
                this.Width = this.mFont.MeasureText(this.mCurrentText, true).X;
            }

            /// <summary>
            /// Advances the fade by one frame. Alpha is taken from Time before Time moves, so it
            /// lags one frame. Time rises while active with no pending swap, stopping once it
            /// reaches WAITTIME; otherwise it falls, clamped at 0. With a 0.1 s step, a fade-in
            /// gives Alpha 0, 0.33, 0.67, then 1.0.
            /// </summary>
            public void Update(float iDeltaTime)
            {
                this.Alpha = this.Time / ActionButtonNotifier.WAITTIME;

                if (this.Active && !this.CrossOver)
                {
                    if (this.Time < ActionButtonNotifier.WAITTIME)
                        this.Time += iDeltaTime;
                }
                else
                    this.Time -= iDeltaTime;

                if (this.Time < 0.0f)
                    this.Time = 0.0f;

                // The swap happens only while the hint is invisible, so the label, position and
                // mirroring change without a visible jump. The width was measured earlier in the
                // NewText setter.
                if(this.CrossOver && this.Alpha < float.Epsilon){
                    this.mText.SetText(this.mNewText);
                    this.mText.MarkAsDirty();
                    this.mCurrentText = this.mNewText;
                    this.Width = this.mNewWidth;
                    this.CrossOver = false;
                    this.mPosition = this.mNewPosition;
                    this.Mirrored = this.NewMirrored;
                }
            }

            /// <summary>
            /// Replaces the label and Width immediately, with no fade. It does not change the Text
            /// property that ActivateButton compares against.
            /// </summary>
            public void SetText(string iText)
            {
                this.Width = this.mFont.MeasureText(iText.ToCharArray(), true).X;
                this.mText.SetText(iText);
                this.mText.MarkAsDirty();
            }

            /// <summary>
            /// The glyph sits 3 px left of the computed point. The label goes 34 px right of it,
            /// or, when mirrored, ends 2 px left of it by subtracting Width. It is drawn 8 px lower
            /// so the smaller font lines up with the glyph.
            /// </summary>
            public void Draw(PolygonHead.Effects.GUIBasicEffect iEffect)
            {
                Vector2 pos; ActionButtonNotifier.ButtonPositionToVector2(this.mPosition, out pos);

                if (Mirrored)
                {
                    this.mKeyText.Draw(iEffect, (int)pos.X - 3, (int)pos.Y);
                    this.mText.Draw(iEffect, (int)pos.X - this.Width - 2, (int)pos.Y + 8);
                }
                else
                {
                    this.mKeyText.Draw(iEffect, (int)pos.X - 3, (int)pos.Y);
                    this.mText.Draw(iEffect, (int)pos.X + 34, (int)pos.Y + 8);
                }
            }

            public ButtonPosition Position
            {
                get { return this.mPosition; }
                set { this.mPosition = value; }
            }

            public ButtonChar Key
            {
                get { return this.mKey; }
            }

            public string NewText
            {
                get { return this.mNewText; }
                // Measuring here means the swap in Update only copies the stored width.
                set { this.mNewText = value; this.mNewWidth = this.mFont.MeasureText(value.ToCharArray(), true).X; }
            }

            public ButtonPosition NewPosition
            {
                get { return this.mNewPosition; }
                set { this.mNewPosition = value; }
            }

            public bool NewMirrored
            {
                get { return this.mNewMirrored; }
                set { this.mNewMirrored = value; }
            }

            /// <summary>
            /// The label last installed by a cross-fade, used by ActivateButton to detect an
            /// unchanged request.
            /// </summary>
            public string Text
            {
                get { return this.mCurrentText; }
            }
        }
    }
}
