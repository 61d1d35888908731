/*
 * A singleton dialog that creates a new gamer profile or edits an existing one (name, avatar model
 * and player color) and can also delete or cancel. One of the two public Show overloads seeds the
 * editing state, then controller, keyboard-text and mouse callbacks move a Selections cursor
 * through the name, model, color, OK and Delete/Cancel rows. Those callbacks change fields that
 * Draw reads and animates each frame. OnComplete writes the result into Profile.Instance and
 * raises Complete with the allowed controller and the gamer. DeleteGamer raises Complete with a
 * null gamer. Model changes slide and cross-fade through mModelOffset and mLastModel, and color
 * changes scroll a swatch strip by easing mColorPos toward mColor.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Magicka.Gamers;
using Magicka.GameLogic.Controls;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using PolygonHead;
using Magicka.GameLogic.GameStates.Menu;
using Magicka.GameLogic.GameStates.Menu.Main;
using Magicka.GameLogic.GameStates.InGameMenus;
using Magicka.Localization;
using Magicka.Graphics;
using Magicka.Audio;
using Magicka.Achievements;
using Magicka.DRM;


namespace Magicka.GameLogic.UI
{
    /// <summary>
    /// Name editing is a modal sub-state (mInputtingName): while it is on, OnMove and the mouse
    /// handlers return early. Text goes into mString, and only OnSelect or the mouse can leave that
    /// state.
    /// </summary>
    class GamerCustomizeMessageBox : MessageBox
    {
        /// <summary>
        /// Row order matters: OnMove's Up and Down do integer arithmetic on these values and wrap
        /// between Name (1) and DeleteButton (5). None (0) means no row is active, for example when
        /// the mouse is outside every region.
        /// </summary>
        enum Selections : int
        { 
            None = 0,
            Name,
            Model,
            Color,
            OkButton, 
            DeleteButton
        }

        /// <summary>
        /// Created on the first read of Instance. The constructor loads textures and builds vertex
        /// buffers, so that first read needs the content manager and graphics device to be ready.
        /// </summary>
        static GamerCustomizeMessageBox sSingelton = null;
        static volatile object sSingeltonLock = new object();
        /// <summary>
        /// Double-checked locking: the outer null test skips the lock once the instance exists, and
        /// the inner test stops two threads that both passed the outer test from each building an
        /// instance.
        /// </summary>
        public static GamerCustomizeMessageBox Instance
        {
            get
            {
                if (sSingelton == null)
                    lock (sSingeltonLock)
                        if (sSingelton == null)
                            sSingelton = new GamerCustomizeMessageBox();

                return sSingelton;
            }
        }

        /// <summary>
        /// Raised with the allowed controller and the created or edited gamer when OK succeeds, or
        /// with a null gamer after a successful delete. It is not raised on cancel.
        /// </summary>
        public event System.Action<Controller, Gamer> Complete;
 
        /// <summary>
        /// Builds every GPU resource up front: one 16-vertex buffer holding four quads, the
        /// custom-content badge quad and its declaration, and the text items that Draw later
        /// positions relative to mCenter.
        /// </summary>
        private GamerCustomizeMessageBox() : 
            base(" ") 
        {
            mMiscTexture    = Game.Instance.Content.Load<Texture2D>("UI/Menu/Pages");
            // Reciprocals of the texture size turn pixel coordinates in the "Pages" atlas into 0–1
            // UVs.
            float delta     = 1.0f / mMiscTexture.Height;
            float deltaw    = 1.0f / mMiscTexture.Width;

            SubMenuCharacterSelect.VertexPositionTextureTexture[] iVertices = new SubMenuCharacterSelect.VertexPositionTextureTexture[16];

            // A 64×64 pixel cell in UV units, used as the extent of each atlas quad below.
            Vector2 s = new Vector2(32+32, 32+32) * new Vector2(deltaw, delta);

            // Vertices 0–3 sample the 64×64 cell at pixel (1344, 32). Draw uses this quad, tinted
            // with the player color, for each color swatch.
            Vector2 UVMiscSelectArrowLeft = new Vector2(42 * 32, 32) * new Vector2(deltaw, delta);
            iVertices[0] = new SubMenuCharacterSelect.VertexPositionTextureTexture() { Position = new Vector2(-0.5f, -0.5f), TexCoord0 = UVMiscSelectArrowLeft };
            iVertices[1] = new SubMenuCharacterSelect.VertexPositionTextureTexture() { Position = new Vector2(+0.5f, -0.5f), TexCoord0 = UVMiscSelectArrowLeft + new Vector2(s.X, 0.0f) };
            iVertices[2] = new SubMenuCharacterSelect.VertexPositionTextureTexture() { Position = new Vector2(+0.5f, +0.5f), TexCoord0 = UVMiscSelectArrowLeft + s };
            iVertices[3] = new SubMenuCharacterSelect.VertexPositionTextureTexture() { Position = new Vector2(-0.5f, +0.5f), TexCoord0 = UVMiscSelectArrowLeft + new Vector2(0.0f, s.Y) };

            // Vertices 4–7 sample the cell at pixel (1408, 32). Draw puts this quad under each
            // swatch, untinted.
            Vector2 UVMiscSelectArrowRight = new Vector2(44 * 32, 32) * new Vector2(deltaw, delta);
            iVertices[4] = new SubMenuCharacterSelect.VertexPositionTextureTexture() { Position = new Vector2(-0.5f, -0.5f), TexCoord0 = UVMiscSelectArrowRight };
            iVertices[5] = new SubMenuCharacterSelect.VertexPositionTextureTexture() { Position = new Vector2(+0.5f, -0.5f), TexCoord0 = UVMiscSelectArrowRight + new Vector2(s.X, 0.0f) };
            iVertices[6] = new SubMenuCharacterSelect.VertexPositionTextureTexture() { Position = new Vector2(+0.5f, +0.5f), TexCoord0 = UVMiscSelectArrowRight + s };
            iVertices[7] = new SubMenuCharacterSelect.VertexPositionTextureTexture() { Position = new Vector2(-0.5f, +0.5f), TexCoord0 = UVMiscSelectArrowRight + new Vector2(0.0f, s.Y) };

            // Vertices 8–11 sample the cell at pixel (1280, 96).
            Vector2 UVSelectButtonsRoot = new Vector2(40 * 32, 3 * 32) * new Vector2(deltaw, delta);
            iVertices[8]  = new SubMenuCharacterSelect.VertexPositionTextureTexture() { Position = new Vector2(-0.5f, -0.5f), TexCoord0 = UVSelectButtonsRoot };
            iVertices[9]  = new SubMenuCharacterSelect.VertexPositionTextureTexture() { Position = new Vector2(+0.5f, -0.5f), TexCoord0 = UVSelectButtonsRoot + new Vector2(s.X, 0.0f) };
            iVertices[10] = new SubMenuCharacterSelect.VertexPositionTextureTexture() { Position = new Vector2(+0.5f, +0.5f), TexCoord0 = UVSelectButtonsRoot + s };
            iVertices[11] = new SubMenuCharacterSelect.VertexPositionTextureTexture() { Position = new Vector2(-0.5f, +0.5f), TexCoord0 = UVSelectButtonsRoot + new Vector2(0.0f, s.Y) };

            //alphamap:
            iVertices[12].Position.X = -0.5f;
            // Vertices 12–15 form a unit quad with two texture coordinate sets: TexCoord0 spans
            // the top half of the texture (V 0–0.5) and TexCoord1 the bottom half (V 0.5–1). Draw
            // renders the avatar thumbnail with this quad and sets the thumbnail as both the base
            // and overlay texture.
            iVertices[12].Position.Y = -0.5f;
            iVertices[12].TexCoord0.X = 0.0f;
            iVertices[12].TexCoord0.Y = 0.0f;
            iVertices[12].TexCoord1.X = 0.0f;
            iVertices[12].TexCoord1.Y = 0.5f;

            iVertices[13].Position.X = +0.5f;
            iVertices[13].Position.Y = -0.5f;
            iVertices[13].TexCoord0.X = 1.0f;
            iVertices[13].TexCoord0.Y = 0.0f;
            iVertices[13].TexCoord1.X = 1.0f;
            iVertices[13].TexCoord1.Y = 0.5f;

            iVertices[14].Position.X = +0.5f;
            iVertices[14].Position.Y = +0.5f;
            iVertices[14].TexCoord0.X = 1.0f;
            iVertices[14].TexCoord0.Y = 0.5f;
            iVertices[14].TexCoord1.X = 1.0f;
            iVertices[14].TexCoord1.Y = 1.0f;

            iVertices[15].Position.X = -0.5f;
            iVertices[15].Position.Y = +0.5f;
            iVertices[15].TexCoord0.X = 0.0f;
            iVertices[15].TexCoord0.Y = 0.5f;
            iVertices[15].TexCoord1.X = 0.0f;
            iVertices[15].TexCoord1.Y = 1.0f;

            // 24 bytes per vertex, matching the stride of 24 that Draw passes to SetSource for
            // this buffer.
            mVertexBuffer = new VertexBuffer(Game.Instance.GraphicsDevice, 24 * iVertices.Length, BufferUsage.WriteOnly);
            mVertexBuffer.SetData<SubMenuCharacterSelect.VertexPositionTextureTexture>(iVertices);

            mVertexDeclaration = RenderManager.Instance.CreateVertexDeclaration(SubMenuCharacterSelect.VertexPositionTextureTexture.VertexElements);
            GraphicsDevice device = Game.Instance.GraphicsDevice;

            // Locking the device keeps these loads and buffer creations from running at the same
            // time as other code that locks the same device object.
            lock (device)
            {
                mCustomTexture = Game.Instance.Content.Load<Texture2D>("UI/menu/customAvatar");
            }

            // Notice shown beside custom (non-licensed) avatars. It is wrapped once here and again
            // in LanguageChanged.
            mCustomText = new Text(256, FontManager.Instance.GetFont(MagickaFont.Maiandra16), TextAlign.Left, false);
            string s2 = LanguageManager.Instance.GetString(LOC_CUSTOM);
            s2 = mCustomText.Font.Wrap(s2, 170, true); //max size of the messagebox without scaling.
            mCustomText.SetText(s2);

            // Layout of the badge vertices: a Vector2 position at byte 0 and a Vector2 UV at byte
            // 8, giving the 16-byte stride used in Draw.
            mCustomVertexDeclaration = RenderManager.Instance.CreateVertexDeclaration(new VertexElement[]{
                    new VertexElement(0,0,VertexElementFormat.Vector2,VertexElementMethod.Default,VertexElementUsage.Position,0),
                    new VertexElement(0,8,VertexElementFormat.Vector2,VertexElementMethod.Default,VertexElementUsage.TextureCoordinate,0),
                });

            // Each Vector4 packs (x, y, u, v). X spans −w/2 to +w/2 and Y spans −h to 0, so the
            // badge is anchored at its bottom-centre. Draw relies on this to sit it on the
            // thumbnail's lower edge.
            Vector4[] iCVertices = new Vector4[]
            {
                new Vector4(mCustomTexture.Width * -0.5f, mCustomTexture.Height * -1.0f, 0.0f, 0.0f),
                new Vector4(mCustomTexture.Width * +0.5f, mCustomTexture.Height * -1.0f, 1.0f, 0.0f),
                new Vector4(mCustomTexture.Width * +0.5f, mCustomTexture.Height *  0.0f, 1.0f, 1.0f),
                new Vector4(mCustomTexture.Width * -0.5f, mCustomTexture.Height *  0.0f, 0.0f, 1.0f),
            };

            lock (device)
            {
                // Four vertices of 16 bytes each = 64 bytes.
                mCustomVertexBuffer = new VertexBuffer(device, 4 * 16, BufferUsage.WriteOnly);
                mCustomVertexBuffer.SetData<Vector4>(iCVertices);
            }

            mInputtingName = false;
            // Blinking text cursor drawn after the name while it is being typed.
            mUnderScore = new Text(2, FontManager.Instance.GetFont(MagickaFont.Maiandra20), TextAlign.Left, false);
            mUnderScore.SetText("_");
            mErrorText = new Text(100, FontManager.Instance.GetFont(MagickaFont.Maiandra14), TextAlign.Center, false);

            // Both arrows share the atlas buffer and differ only by a ±90° rotation.
            mLeftArrow  = new MenuImageItem(Vector2.Zero, mMiscTexture, mVertexBuffer, mVertexDeclaration, -(float)(Math.PI*0.5), 8, 24, 32, 32);
            mRightArrow = new MenuImageItem(Vector2.Zero, mMiscTexture, mVertexBuffer, mVertexDeclaration, +(float)(Math.PI*0.5), 8, 24, 32, 32);

            // Capacity and maximum capacity are both 15. OnTextInput only appends while the length
            // is below 15, which keeps appends within that maximum.
            mString = new StringBuilder(15, 15);

            // MaxWidth caps the name's on-screen width at 300.
            mName = new MenuTextItem("Wizard", Vector2.Zero, FontManager.Instance.GetFont(MagickaFont.Maiandra20), TextAlign.Center);
            mName.Enabled = true;
            mName.MaxWidth = 300;
            Vector2 loc = mCenter;
            // Placed at mCenter for now; Draw repositions both buttons every frame from mCenter
            // and mSize.
            mOkItem = new MenuTextItem(SubMenu.LOC_OK, loc, FontManager.Instance.GetFont(MagickaFont.Maiandra20), TextAlign.Right);
            mDeleteItem = new MenuTextItem(SubMenu.LOC_DELETE, loc, FontManager.Instance.GetFont(MagickaFont.Maiandra20), TextAlign.Left);

            // The dialog holds Profile's avatar list itself, so mSelectedModel is an index into
            // that same sorted list.
            mAvatars = Profile.Instance.Avatars;
        }

        /// <summary>
        /// Refreshes the localized button labels, then re-wraps the custom-content notice at the
        /// same 170-pixel width the constructor uses.
        /// </summary>
        public override void LanguageChanged()
        {
            base.LanguageChanged();
            this.mOkItem.LanguageChanged();
            this.mDeleteItem.LanguageChanged();

            string s2 = LanguageManager.Instance.GetString(LOC_CUSTOM);
            s2 = mCustomText.Font.Wrap(s2, 170, true); //max size of the messagebox without scaling.
            mCustomText.SetText(s2);
        }

        /// <summary>
        /// The dialog needs either a new-gamer or an edit context, so the parameterless Show is
        /// blocked and callers must use one of the overloads below.
        /// </summary>
        public override void Show()
        {
            throw new InvalidOperationException("Cannot call this overload directly!");
        }

        /// <summary>
        /// Opens the dialog for a new gamer: name typing starts immediately, the preferred avatar
        /// is used only if it exists and is licensed, and a random unlocked color is picked.
        /// </summary>
        public void Show(bool iAllowCustom, string iPreferredAvatar)
        {
            this.mAllowCustom = iAllowCustom;
            mEditingGamer = null;
            mInputtingName = true;
            mSelection = Selections.Name;
            mName.SetText("");
            mString.Remove(0, mString.Length); 
            mString.Append(mName.Name);

            // Without a licensed preferred avatar the selection falls back to the "wizard" key.
            // SortedList.IndexOfKey returns −1 for a missing key.
            if (String.IsNullOrEmpty(iPreferredAvatar))
            {
                mSelectedModel = mAvatars.IndexOfKey("wizard");
            }
            else
            {
                if (mAvatars.ContainsKey(iPreferredAvatar))
                {
                    if (HackHelper.CheckLicense(mAvatars[iPreferredAvatar]) == HackHelper.License.Yes)
                        mSelectedModel = mAvatars.IndexOfKey(iPreferredAvatar);
                    else
                        mSelectedModel = mAvatars.IndexOfKey("wizard");
                }
                else
                    mSelectedModel = mAvatars.IndexOfKey("wizard");
            }

            // No slide is in progress and a licensed model is selected, so Draw shows no custom
            // badge.
            mIsCustomModel = false;
            mModelOffset = 0.0f;
            // Random.Next(n) yields 0..n−1, so mColor starts as a valid unlocked color index.
            // mColorPos is set to the same value so the swatch strip does not animate on open.
            mColor = MagickaMath.Random.Next(Defines.PLAYERCOLORS_UNLOCKED);
            mColorPos = mColor;
            // For a new gamer the second button reads Cancel; OnSelect and OnMouseClick close the
            // dialog without touching the profile when mEditingGamer is null.
            mDeleteItem.Enabled = true;
            mDeleteItem.SetText(SubMenu.LOC_CANCEL);

            mShowError = false;
            // Validates any pre-filled name against existing gamers, case-insensitively, so
            // "wizard" collides with "Wizard".
            if (mString.Length > 0)
            {
                string s = mString.ToString();

                foreach (string n in Profile.Instance.Gamers.Keys)
                {
                    if (s.Equals(n, StringComparison.InvariantCultureIgnoreCase))
                    {
                        mErrorText.SetText(LanguageManager.Instance.GetString(LOC_EXISTS));
                        mShowError = true;
                    }
                }

                mName.SetText(s);
            }

            // An empty name is an error too. mShowError blocks OnComplete until it is cleared.
            if (mString.Length < 1)
            {
                mErrorText.SetText(LanguageManager.Instance.GetString(LOC_NO_NAME));
                mShowError = true;
            }

            // The base Show runs last, after all state is set up.
            base.Show();
        }

        /// <summary>
        /// Opens the dialog to edit an existing gamer, loading its tag, avatar and color. Name
        /// typing starts off, and the second button reads Delete.
        /// </summary>
        public void Show(bool iAllowCustom, Gamer iGamer)
        {
            this.mAllowCustom = iAllowCustom;
            // The color-change flag carries over only between consecutive edits of the same gamer;
            // editing a different gamer resets it.
            if (mEditingGamer != iGamer)
                mChangeColorOnes = false;
            mEditingGamer = iGamer;
            mInputtingName = false;
            mSelection = Selections.Name;
            mName.SetText(iGamer.GamerTag);
            mString.Remove(0, mString.Length);
            mString.Append(iGamer.GamerTag);
            mSelectedModel = mAvatars.IndexOfKey(iGamer.Avatar.Name);
            // A gamer whose avatar is not licensed with License.Yes is treated as custom, so Draw
            // shows the badge and notice.
            mIsCustomModel = !(HackHelper.CheckLicense(iGamer.Avatar) == HackHelper.License.Yes);
            mModelOffset = 0.0f;
            mColor = iGamer.Color;
            mColorPos = mColor;

            mShowError = false;
            mDeleteItem.Enabled = true;
            mDeleteItem.SetText(LanguageManager.Instance.GetString(SubMenu.LOC_DELETE));

            // A gamer with an empty tag opens with the no-name error already set.
            if (mString.Length < 1)
            {
                mErrorText.SetText(LanguageManager.Instance.GetString(LOC_NO_NAME));
                mShowError = true;
            }

            base.Show();
        }

        /// <summary>
        /// Commits the dialog: it updates the edited gamer or adds a new one to Profile, raises
        /// Complete, and closes. It returns with the dialog still open while an error is shown or
        /// when a new gamer has no name.
        /// </summary>
        void OnComplete()
        {
            if (mShowError)
            {
                return;
            }

            Gamer gamer;
            if (mEditingGamer != null)
            {
                gamer = mEditingGamer;

                // Achievement rule: the first OK that changes an edited gamer's color sets
                // mChangeColorOnes. A later OK on the same gamer that changes the color again
                // while keeping both avatar and name awards it. Trace: edit A, red→blue, OK sets
                // the flag; reopen A, blue→yellow with the same name and avatar, OK awards.
                if (mChangeColorOnes && mEditingGamer.Color != (byte)mColor && mEditingGamer.Avatar.Name.Equals(mAvatars.Values[mSelectedModel].Name) && mEditingGamer.GamerTag.Equals(mString.ToString()))
                    AchievementsManager.Instance.AwardAchievement(null, "bluenoyelloooow");
                else if (!mChangeColorOnes && mEditingGamer.Color != (byte)mColor)
                    mChangeColorOnes = true;

                // Color and avatar are written to the gamer object directly. The name goes through
                // Profile.ChangeName, which receives the gamer and the new name.
                mEditingGamer.Color = (byte)mColor;
                mEditingGamer.Avatar = mAvatars.Values[mSelectedModel];

                Profile.Instance.ChangeName(mEditingGamer, mString.ToString());
            }
            else
            {
                // A new gamer is created from the displayed name, not from mString.
                if (!String.IsNullOrEmpty(mName.Name))
                {
                    gamer = new Gamer(mName.Name);
                    gamer.Avatar = mAvatars.Values[mSelectedModel];
                    gamer.Color = (byte)mColor;

                    Profile.Instance.Add(gamer);
                }
                else
                {
                    return;
                }
            }

            // Complete is raised before Kill, so handlers run while the dialog is still the active
            // box.
            if (Complete != null)
                Complete(mAllowedController, gamer);

            Kill();
        }

        /// <summary>
        /// The dialog closes and reports a null gamer only if the Profile actually removed the
        /// stored name of the gamer being edited.
        /// </summary>
        void DeleteGamer()
        {
            bool success = Profile.Instance.Remove(mEditingGamer.GamerTag);
            if (success)
            {
                if (Complete != null)
                    Complete(mAllowedController, null);                

                Kill();
            }
        }

        /// <summary>
        /// Only this controller (or any keyboard/mouse controller) may navigate and confirm.
        /// Confirming a typed name in OnSelect is exempt from that check.
        /// </summary>
        public Controller AllowedController
        {
            get { return mAllowedController; }
            set { mAllowedController = value; }
        }

        /// <summary>
        /// Handles typed characters only while editing the name. Backspace (char 8) removes the
        /// last character; any other character is appended up to 15. After each change the
        /// duplicate and empty checks run again and mName is updated.
        /// </summary>
        public override void OnTextInput(char iChar)
        {
            if (mInputtingName)
            {
                // Character code 8 is backspace.
                if (iChar == 8)
                {
                    mShowError = false;
                    //remove character...

                    if (mString.Length > 0)
                    {
                        // Shortening Length drops the last character in place.
                        mString.Length--;
                        string s = mString.ToString();

                        // Duplicate check, case-insensitive, that skips the gamer being edited, so
                        // keeping or restoring its own tag is not an error.
                        for (int i = 0; i < Profile.Instance.Gamers.Count; i++)
                        {
                            string n = Profile.Instance.Gamers.Keys[i];
                            if (s.Equals(n, StringComparison.InvariantCultureIgnoreCase) && Profile.Instance.Gamers.Values[i] != mEditingGamer)
                            {
                                mErrorText.SetText(LanguageManager.Instance.GetString(LOC_EXISTS));
                                mShowError = true;
                                break;
                            }
                        }

                        mName.SetText(s);
                    }

                    // Backspacing to an empty name, or pressing backspace on an empty name, shows
                    // the no-name error.
                    if (mString.Length < 1)
                    {
                        mErrorText.SetText(LanguageManager.Instance.GetString(LOC_NO_NAME));
                        mShowError = true;
                    }
                }
                else if (mString.Length < 15)
                {
                    // Any other character, control characters included, is appended once the
                    // length check passes. The error is cleared and then set again only if the new
                    // text collides with another gamer.
                    mString.Append(iChar);
                    mShowError = false;

                    string s = mString.ToString();

                    for (int i = 0; i < Profile.Instance.Gamers.Count; i++)
                    {
                        string n = Profile.Instance.Gamers.Keys[i];
                        if (s.Equals(n, StringComparison.InvariantCultureIgnoreCase) && Profile.Instance.Gamers.Values[i] != mEditingGamer)
                        {
                            mErrorText.SetText(LanguageManager.Instance.GetString(LOC_EXISTS));
                            mShowError = true;
                            break;
                        }
                    }

                    mName.SetText(s);


                }
            }
        }

        /// <summary>
        /// Steps the avatar selection by iStep (+1 or −1), wrapping around the list and skipping
        /// avatars that are neither licensed nor, when mAllowCustom is set, custom. It starts the
        /// slide animation and plays a cue.
        /// </summary>
        void ChangeSelectedAvatar(int iStep)
        {
            // Ignored until Draw has caught mLastModel up with mSelectedModel, which happens once
            // |mModelOffset| ≤ 0.5. This blocks a new step during the first half of a slide.
            if (mSelectedModel != mLastModel)
                return;
            // The search stops at the first usable avatar. If it comes back to the starting index,
            // that index is kept and mIsCustomModel is unchanged.
            int newSelected = mSelectedModel + iStep;
            while (newSelected != mSelectedModel)
            {
                // Wrap checks run before the license lookup so the list index stays in range.
                // Example with 5 avatars: index 4 + 1 = 5 becomes 0, and index 0 − 1 = −1 becomes
                // 4.
                if (newSelected >= mAvatars.Count)
                    newSelected -= mAvatars.Count;
                if (newSelected < 0)
                    newSelected += mAvatars.Count;
                HackHelper.License license = HackHelper.CheckLicense(mAvatars.Values[newSelected]);
                
                // Licensed avatars are always allowed; custom ones only when the dialog was opened
                // with iAllowCustom.
                if (license == HackHelper.License.Yes)
                {
                    mIsCustomModel = false;
                    break;
                }
                else if (license == HackHelper.License.Custom && mAllowCustom)
                {
                    mIsCustomModel = true;
                    break;
                }
                newSelected += iStep;
            }
            // Kicks off the slide: an offset of ±1 that Draw decays toward 0. The sign tells Draw
            // which side the old and new thumbnails move to.
            mModelOffset = (mModelOffset + iStep) % 2.0f;
            mSelectedModel = newSelected;

            // Play sound.
            if (iStep > 0)
                AudioManager.Instance.PlayCue(Banks.UI, InGameMenu.SOUND_INCREASE);
            else
                AudioManager.Instance.PlayCue(Banks.UI, InGameMenu.SOUND_DECREASE);
        }

        /// <summary>
        /// Keyboard or pad navigation: Up and Down cycle rows, and Left and Right change the model
        /// or color on those rows or toggle between OK and Delete. Ignored while typing a name, or
        /// from a controller that is neither the allowed one nor keyboard/mouse.
        /// </summary>
        public override void OnMove(Controller iSender, ControllerDirection iDirection)
        {
            if (mInputtingName || iSender != mAllowedController && !(iSender is KeyboardMouseController))
                return;

            // Directional input clears any mouse-hover swatch highlight so Draw enlarges the
            // current color instead.
            mColorHighlight = -1;

            switch (iDirection)
            {
                case ControllerDirection.Right:
                    switch (mSelection)
                    {
                        case Selections.Name:
                            break;
                        case Selections.Model:
                            ChangeSelectedAvatar(1);
                            break;
                        case Selections.Color:
                            // mColorPos is shifted by the same amount as the wrap so the strip
                            // still animates one step instead of scrolling across every color.
                            // With N colors, stepping right from N−1 sets mColor to 0 and moves
                            // mColorPos from about N−1 to about −1.
                            mColor = mColor + 1;
                            if (mColor >= Defines.PLAYERCOLORS_UNLOCKED) { mColor -= Defines.PLAYERCOLORS_UNLOCKED; mColorPos -= Defines.PLAYERCOLORS_UNLOCKED; }
                            AudioManager.Instance.PlayCue(Banks.UI, InGameMenu.SOUND_INCREASE);
                            break;
                        case Selections.OkButton:
                            mSelection = Selections.DeleteButton;
                            AudioManager.Instance.PlayCue(Banks.UI, InGameMenu.SOUND_MOVE);
                            break;
                        case Selections.DeleteButton:
                        default:
                            mSelection = Selections.OkButton;
                            AudioManager.Instance.PlayCue(Banks.UI, InGameMenu.SOUND_MOVE);
                            break;
                    }
                    break;
                case ControllerDirection.Up:
                {
                    // Up wraps Name (1) to DeleteButton (5). From None (0) it gives −1 + 5 = 4,
                    // which is OkButton.
                    int selection = (int)mSelection - 1;
                    if (selection <= 0) selection += (int)Selections.DeleteButton;
                    mSelection = (Selections)selection;
                    AudioManager.Instance.PlayCue(Banks.UI, InGameMenu.SOUND_MOVE);
                }break;
                case ControllerDirection.Left:
                    switch (mSelection)
                    {
                        case Selections.Name:
                            break;
                        case Selections.Model:
                            ChangeSelectedAvatar(-1);
                            break;
                        case Selections.Color:
                            // Same mirrored shift as the right-step wrap: going left from 0 sets
                            // mColor to N−1 and moves mColorPos from about 0 to about N.
                            mColor = mColor - 1;
                            if (mColor < 0) { mColor += Defines.PLAYERCOLORS_UNLOCKED; mColorPos += Defines.PLAYERCOLORS_UNLOCKED; }
                            AudioManager.Instance.PlayCue(Banks.UI, InGameMenu.SOUND_DECREASE);
                            break;
                        case Selections.DeleteButton:
                            mSelection = Selections.OkButton;
                            AudioManager.Instance.PlayCue(Banks.UI, InGameMenu.SOUND_MOVE);
                            break;
                        default:
                            mSelection = Selections.DeleteButton;
                            AudioManager.Instance.PlayCue(Banks.UI, InGameMenu.SOUND_MOVE);
                            break;
                    }
                    break;
                case ControllerDirection.Down:
                {
                    // Down wraps DeleteButton (5) to 5 + 1 − 5 = 1, which is Name. From None it
                    // lands on Name.
                    int selection = (int)mSelection + 1;
                    if (selection > (int)Selections.DeleteButton) selection -= (int)Selections.DeleteButton;
                    mSelection = (Selections)selection;
                    AudioManager.Instance.PlayCue(Banks.UI, InGameMenu.SOUND_MOVE);
                }break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Confirms the row under the cursor. While typing, this accepts the name (or a generated
        /// default) and leaves typing mode. Otherwise Name reopens typing, OK commits, Delete
        /// cancels or deletes, and Model, Color or None jumps the cursor to OK.
        /// </summary>
        public override void OnSelect(Controller iSender)
        {
            // Confirming the typed name is checked before the controller check, so any controller
            // can end typing.
            if (mInputtingName && mSelection == Selections.Name)
            {
                // For an empty name the first free default is picked from "Wizard", "Wizard0",
                // "Wizard1", and so on. The scan starts over after each rename,
                // case-insensitively. With gamers "Wizard" and "wizard0" the result is "Wizard1".
                string name = "Wizard";
                if (mString.Length == 0)
                {
                    int i = 0;
                    bool matched = true;
                    do
                    {
                        matched = false;
                        foreach (string n in Profile.Instance.Gamers.Keys)
                        {
                            if (name.Equals(n, StringComparison.InvariantCultureIgnoreCase))
                            {
                                name = "Wizard" + (i++).ToString();
                                matched = true;
                                break;
                            }
                        }
                    } while (matched);
                    mString.Append(name);
                }
                else
                {
                    // A non-empty name that matches another gamer returns early with typing still
                    // on. The edited gamer's own unchanged tag is allowed; a case-only change of
                    // it is compared against all keys, including its own.
                    name = mName.Name;
                    if (mEditingGamer == null || mEditingGamer.GamerTag != name)
                    {
                        foreach (string n in Profile.Instance.Gamers.Keys)
                        {
                            if (name.Equals(n, StringComparison.InvariantCultureIgnoreCase))
                            {
                                return;
                            }
                        }
                    }
                }
                // Leaving typing mode clears the error. OK can still be blocked later by an error
                // that OnTextInput sets.
                mShowError = false;
                mInputtingName = false;
                mName.SetText(name);

                return;
            }
            else if (iSender != mAllowedController && !(iSender is KeyboardMouseController))
                return;
            
            // Only the allowed controller or keyboard/mouse reaches this switch.
            switch (mSelection)
            {
                case Selections.Name:
                    mInputtingName = true;
                    mString.Remove(0, mString.Length);
                    mString.Append(mName.Name);
                    break;
                // Model, Color and None all jump the cursor to OK, so confirming on a value row
                // moves straight to the commit button.
                default:
                    mSelection = Selections.OkButton;
                    break;
                case Selections.OkButton:
                    OnComplete();
                    break;
                // For a new gamer this button is Cancel and just closes. For an edited gamer it
                // removes the profile entry, and the dialog stays open if Profile.Remove fails.
                case Selections.DeleteButton:
                    if (mEditingGamer == null)
                    {
                        this.Kill();
                    }
                    else
                    {
                        DeleteGamer();
                    }
                    break;
            }
            mColorHighlight = -1;
        }

       

        /// <summary>
        /// Turns the pointer position into a hovered row and, on the color row, a hovered swatch.
        /// The result overwrites mSelection each move, so leaving every region sets None.
        /// </summary>
        public override void OnMouseMove(MouseState iNewState, MouseState iOldState)
        {
            if (mInputtingName)
                return;

            // Hit-test priority: OK, then Delete, then the name, then bands inside the dialog's
            // width. The model band is 302 px tall from mCenter.Y−183 to mCenter.Y+119, and the
            // color band is 48 px tall centred on mCenter.Y+151.
            Selections selection = Selections.None;
            int colorHightlight = -1;
            // Check the ok, delete and name items.
            if (mOkItem.Enabled && mOkItem.InsideBounds(iNewState.X, iNewState.Y))
                selection = Selections.OkButton;
            else if (mDeleteItem.Enabled && mDeleteItem.InsideBounds(iNewState.X, iNewState.Y))
                selection = Selections.DeleteButton;
            else if (mName.Enabled && mName.InsideBounds(iNewState.X, iNewState.Y))
                selection = Selections.Name;
            // Check the model select.
            else if (iNewState.X > mCenter.X - mSize.X * 0.5f && iNewState.X < mCenter.X + mSize.X * 0.5f)
            {
                if (iNewState.Y > mCenter.Y - 151 - 32 && iNewState.Y < mCenter.Y + 151 - 32)
                    selection = Selections.Model;
                else if (iNewState.Y > mCenter.Y + 151 - 24 && iNewState.Y < mCenter.Y + 151 + 24)
                {
                    selection = Selections.Color;
                    for (int i = -3; i <= 3; i++)
                    {
                        // Same swatch index as Draw. N is added before % because C#'s % keeps the
                        // dividend's sign, so −1 would otherwise stay negative.
                        int n = (((int)Math.Floor(mColorPos + 0.5f) + i) + Defines.PLAYERCOLORS_UNLOCKED) % Defines.PLAYERCOLORS_UNLOCKED;
                        // Fractional scroll of the strip, in slots. Example: mColor 3, mColorPos
                        // 2.75 gives (0.25 + 0.5) % 1 = 0.75, then −0.5 gives 0.25, so the swatch
                        // of color 3 (i = 0) sits 8 px right of centre.
                        float selected = (mColor - mColorPos + 0.5f) % 1.0f;

                        if (selected < 0.0f)
                            selected++;
                        selected -= 0.5f;
                        selected += i;

                        // Swatches are spaced 32 px apart, and the ±16 px test covers exactly one
                        // slot.
                        float s = mCenter.X + selected * 32;

                        if (iNewState.X >= s - 16 && iNewState.X <= s + 16)
                        {
                            colorHightlight = n;
                            break;
                        }
                    }
                }
            }

            // A sound plays only on a change to a real row or a real swatch, not on every mouse
            // move.
            if (selection != mSelection && selection != Selections.None)
                AudioManager.Instance.PlayCue(Banks.UI, InGameMenu.SOUND_MOVE);
            else if (colorHightlight != mColorHighlight && colorHightlight >= 0)
                AudioManager.Instance.PlayCue(Banks.UI, InGameMenu.SOUND_MOVE);

            mSelection = selection;
            mColorHighlight = colorHightlight;
        }

        /// <summary>
        /// Acts on a left-button release that follows a press. On the name it starts typing; on an
        /// arrow it steps the model or color; on OK or Delete it commits or cancels/deletes; on the
        /// color row it jumps to the clicked swatch.
        /// </summary>
        public override void OnMouseClick(MouseState iNewState, MouseState iOldState)
        {
            if (mInputtingName)
                return;
            if (iNewState.LeftButton == ButtonState.Released && iOldState.LeftButton == ButtonState.Pressed)
            {
                // With Name selected, only a click inside the name starts typing. The arrows and
                // buttons are not checked in this state.
                if (mSelection == Selections.Name)
                {
                    if (mName.Enabled && mName.InsideBounds(iNewState.X, iNewState.Y))
                    {
                        mInputtingName = true;
                        mString.Remove(0, mString.Length);
                        mString.Append(mName.Name);
                    }
                    return;
                }

                // The arrows are hit-tested first. They act only on the Model and Color rows; on
                // other rows the click does nothing.
                if (mLeftArrow.InsideBounds(iNewState.X, iNewState.Y))
                {
                    switch (mSelection)
                    {
                        case Selections.Model:
                            ChangeSelectedAvatar(-1);
                            break;
                        case Selections.Color:
                            mColor = mColor - 1;
                            if (mColor < 0) { mColor += Defines.PLAYERCOLORS_UNLOCKED; mColorPos += Defines.PLAYERCOLORS_UNLOCKED; }
                            AudioManager.Instance.PlayCue(Banks.UI, InGameMenu.SOUND_DECREASE);
                            break;
                        default:
                            break;
                    }
                }
                else if (mRightArrow.InsideBounds(iNewState.X, iNewState.Y))
                {
                    switch (mSelection)
                    {
                        case Selections.Model:
                            ChangeSelectedAvatar(1);
                            break;
                        case Selections.Color:
                            mColor = mColor + 1;
                            if (mColor >= Defines.PLAYERCOLORS_UNLOCKED) { mColor -= Defines.PLAYERCOLORS_UNLOCKED; mColorPos -= Defines.PLAYERCOLORS_UNLOCKED; }
                            AudioManager.Instance.PlayCue(Banks.UI, InGameMenu.SOUND_INCREASE);
                            break;
                        default:
                            break;
                    }
                }
                else if (mOkItem.Enabled && mOkItem.InsideBounds(iNewState.X, iNewState.Y))
                {
                    // OnComplete may return without closing, for example while an error is shown.
                    // The cue plays either way.
                    OnComplete();
                    AudioManager.Instance.PlayCue(Banks.UI, InGameMenu.SOUND_INCREASE);
                }
                else if (mDeleteItem.Enabled && mDeleteItem.InsideBounds(iNewState.X, iNewState.Y))
                {
                    if (mEditingGamer == null)
                    {
                        this.Kill();
                    }
                    else
                    {
                        DeleteGamer();
                    }
                    AudioManager.Instance.PlayCue(Banks.UI, InGameMenu.SOUND_INCREASE);
                }
                else if (mSelection == Selections.Color)
                {
                    // Re-runs hover detection so mSelection reflects the click position before
                    // swatches are tested.
                    this.OnMouseMove(iNewState, iOldState);
                    if (mSelection == Selections.Color)
                    {
                        for (int i = -3; i <= 3; i++)
                        {
                            // Here n is not wrapped, so a value below 0 or at least N tells which
                            // side of the strip was clicked.
                            int n = ((int)Math.Floor(mColorPos + 0.5f) + i);
                            float selected = (mColor - mColorPos + 0.5f) % 1.0f;

                            if (selected < 0.0f)
                                selected++;
                            selected -= 0.5f;
                            selected += i;

                            float s = mCenter.X + selected * 32;

                            if (iNewState.X >= s - 16 && iNewState.X <= s + 16)
                            {
                                // Clicking past the left end wraps mColor up, and mColorPos is
                                // moved up by N so the strip scrolls one step. Example: mColorPos
                                // ≈ 0, click i = −1 gives n = −1, mColor = N−1, and mColorPos ≈ N
                                // eases down to N−1.
                                if (n < 0)
                                {
                                    mColor = (n + Defines.PLAYERCOLORS_UNLOCKED) % Defines.PLAYERCOLORS_UNLOCKED;
                                    if (mColorPos < Defines.PLAYERCOLORS_UNLOCKED) mColorPos += Defines.PLAYERCOLORS_UNLOCKED;
                                }
                                else
                                {
                                    // Clicking past the right end is the mirror case: mColor wraps
                                    // to n − N, and mColorPos is shifted down by N so it moves
                                    // forward only a few slots.
                                    mColor = n % Defines.PLAYERCOLORS_UNLOCKED;
                                    if (n >= Defines.PLAYERCOLORS_UNLOCKED && mColorPos > 0) mColorPos -= Defines.PLAYERCOLORS_UNLOCKED;
                                }
                                AudioManager.Instance.PlayCue(Banks.UI, InGameMenu.SOUND_INCREASE);
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Localization keys are hashes of the string identifiers, looked up through
        /// LanguageManager.GetString.
        /// </summary>
        static readonly int LOC_NAME_TOO_SHORT = Helper.GetHashCodeCustom("#gamer_too_short");
        static readonly int LOC_NO_NAME = Helper.GetHashCodeCustom("#gamer_no_name");
        static readonly int LOC_EXISTS = Helper.GetHashCodeCustom("#gamer_exists");
        public static readonly int LOC_CUSTOM = Helper.GetHashCodeCustom("#notice_mod_content");

        VertexBuffer mVertexBuffer;
        VertexDeclaration mVertexDeclaration;
        /// <summary>
        /// Sorted by avatar key. mSelectedModel and mLastModel are indexes into Values.
        /// </summary>
        SortedList<string, Profile.PlayableAvatar> mAvatars;

        Controller mAllowedController;
        Selections mSelection;

        /// <summary>
        /// Current color index, kept in 0..PLAYERCOLORS_UNLOCKED−1 by every path that changes it.
        /// </summary>
        int mColor;
        /// <summary>
        /// Animated strip position that eases toward mColor in Draw. After a wrap it can sit about
        /// one full cycle away, outside 0..N−1.
        /// </summary>
        float mColorPos;
        /// <summary>
        /// Swatch index under the mouse, or −1 when none is hovered. Draw enlarges it instead of
        /// the current color.
        /// </summary>
        int mColorHighlight;

        #region Static GUI
        Texture2D mMiscTexture;

        MenuImageItem mLeftArrow;
        MenuImageItem mRightArrow;
        #endregion

        /// <summary>
        /// The model being chosen. It can differ from the one on screen during the first half of a
        /// slide.
        /// </summary>
        int mSelectedModel;
        bool mIsCustomModel;
        /// <summary>
        /// The model and custom flag Draw shows while |mModelOffset| &gt; 0.5. ChangeSelectedAvatar
        /// waits for this to catch up with mSelectedModel.
        /// </summary>
        int mLastModel;
        bool mLastIsCustomModel;

        /// <summary>
        /// Slide progress in model widths. ChangeSelectedAvatar sets it near ±1, and Draw decays it
        /// at 5 per second, so a slide takes about 0.2 s.
        /// </summary>
        float mModelOffset;

        MenuTextItem mName;

        MenuTextItem mOkItem;
        MenuTextItem mDeleteItem;

        bool mAllowCustom;
        bool mInputtingName;
        /// <summary>
        /// Working copy of the name while typing; mName holds what is displayed.
        /// </summary>
        StringBuilder mString;
        /// <summary>
        /// Countdown for the cursor blink, which toggles mLine every 0.5 s.
        /// </summary>
        float mTimer;
        Text mUnderScore;
        bool mLine;
        bool mShowError;
        Text mErrorText;

        Gamer mEditingGamer;

        /// <summary>
        /// Set after an edit changes a gamer's color, and used by OnComplete for the achievement
        /// check.
        /// </summary>
        bool mChangeColorOnes = false;

        Texture2D mCustomTexture;
        VertexDeclaration mCustomVertexDeclaration;
        /// <summary>
        /// Badge quad built in the constructor, anchored at its bottom-centre.
        /// </summary>
        VertexBuffer mCustomVertexBuffer;
        Text mCustomText;

        /// <summary>
        /// Per-frame render. In order: the custom-content panel and notice, the base box, the
        /// blinking cursor, the sliding tinted avatar thumbnail with its optional badge, the name,
        /// error and buttons, the scrolling color strip, and the arrows for the active row. It also
        /// advances the model slide, model swap, cursor blink and color easing.
        /// </summary>
        public override void Draw(float iDeltaTime)
        {
            Matrix transform = Matrix.Identity;
            Vector4 color;

            // Decays the slide offset toward 0 at 5 units per second from either side without
            // overshooting.
            if (mModelOffset < 0.0f) mModelOffset = Math.Min(mModelOffset + iDeltaTime * 5.0f, 0.0f);
            else mModelOffset = Math.Max(mModelOffset - iDeltaTime * 5.0f, 0.0f);

            int previousModel;
            bool lastCustomModel;

            // During the first half of a slide the old model stays on screen. Once past halfway
            // the new one is shown, and the last-model fields are updated, which also lets
            // ChangeSelectedAvatar accept input again.
            if (Math.Abs(mModelOffset) > 0.5)
            {
                previousModel = this.mLastModel;
                lastCustomModel = this.mLastIsCustomModel;
            }
            else
            {
                previousModel = this.mSelectedModel;
                lastCustomModel = this.mIsCustomModel;
                
                mLastModel = mSelectedModel;
                mLastIsCustomModel = mIsCustomModel;

            }

            // Fade factor: offset 1 gives 1, offset 0.5 gives 0, and offset 0 gives 1. The old
            // model fades out, then the new one fades in, with the swap at the invisible midpoint.
            float crossFade = Math.Min(Math.Abs(1.0f - Math.Abs(mModelOffset * 2.0f)), 1.0f);

            // For custom models, a panel from the base class's buffer is drawn at x = 0 and y =
            // mCenter.Y with the wrapped notice before base.Draw, so they appear behind the box.
            // Both fade with the cross-fade.
            if (lastCustomModel)
            {
                transform.M11 = transform.M22 = transform.M33 = 1.0f;
                transform.M44 = 1.0f;
                transform.M41 = 0;
                transform.M42 = mCenter.Y;

               

                MessageBox.sGUIBasicEffect.Transform = transform;
                color = Vector4.One;
                color.W = mAlpha * crossFade;
                MessageBox.sGUIBasicEffect.Color = color;
                MessageBox.sGUIBasicEffect.VertexColorEnabled = false;
                MessageBox.sGUIBasicEffect.Texture = MessageBox.sTexture;
                MessageBox.sGUIBasicEffect.TextureEnabled = true;
                MessageBox.sGUIBasicEffect.GraphicsDevice.Vertices[0].SetSource(MessageBox.sVertexBuffer, 0, 16);
                MessageBox.sGUIBasicEffect.GraphicsDevice.VertexDeclaration = MessageBox.sVertexDeclaration;

                MessageBox.sGUIBasicEffect.Begin();
                MessageBox.sGUIBasicEffect.CurrentTechnique.Passes[0].Begin();
                MessageBox.sGUIBasicEffect.GraphicsDevice.DrawPrimitives(PrimitiveType.TriangleFan, 0, 2);

                color = MenuItem.COLOR;
                // The notice alpha is squared relative to the panel, so the text fades faster than
                // its background.
                color.W *= mAlpha* mAlpha* crossFade* crossFade;
                MessageBox.sGUIBasicEffect.Color = color;
                mCustomText.Draw(MessageBox.sGUIBasicEffect, 20, mCenter.Y - 200);
                
                MessageBox.sGUIBasicEffect.CurrentTechnique.Passes[0].End();
                MessageBox.sGUIBasicEffect.End();
            }

            // The base box is drawn here, between the custom panel and the thumbnail.
            base.Draw(iDeltaTime);

            if (mInputtingName)
            {
                // The while loop handles frames longer than 0.5 s, keeping the blink in step with
                // real time.
                mTimer -= iDeltaTime;
                while (mTimer < 0.0f)
                {
                    mTimer += 0.5f;
                    mLine = !mLine;
                }

                if (mLine)
                {
                    mUnderScore.Draw(MessageBox.sGUIBasicEffect, mName.BottomRight.X, mName.Position.Y - FontManager.Instance.GetFont(MagickaFont.Maiandra20).LineHeight * 0.5f);
                }
            }

            // Thumbnail horizontal placement: during the first half of a +1 slide the old model
            // moves from centre to 50 px left. After the swap the new one moves from 50 px right
            // back to centre, and −1 mirrors this.
            color = new Vector4(1.0f, 1.0f, 1.0f, mAlpha);
            Texture2D avatarThumb = mAvatars.Values[previousModel].Thumb;
            if (previousModel == mSelectedModel)
                transform.M41 = mCenter.X + mModelOffset * 100;
            else if (mModelOffset > 0)
                transform.M41 = mCenter.X + (mModelOffset - 1) * 100;
            else
                transform.M41 = mCenter.X + (mModelOffset + 1) * 100;
            transform.M42 = mCenter.Y - 48;
            // The quad at vertices 12–15 is one unit square, scaled to the full thumb width and
            // half its height, matching the half of the texture each coordinate set spans.
            transform.M11 = avatarThumb.Width / 1.0f;
            transform.M22 = avatarThumb.Height / 2.0f;
            color.W *= crossFade;

            MessageBox.sGUIBasicEffect.Color = color;
            MessageBox.sGUIBasicEffect.Transform = transform;
            MessageBox.sGUIBasicEffect.GraphicsDevice.Vertices[0].SetSource(mVertexBuffer, 0, 24);
            MessageBox.sGUIBasicEffect.GraphicsDevice.VertexDeclaration = mVertexDeclaration;

            MessageBox.sGUIBasicEffect.Texture = avatarThumb;
            MessageBox.sGUIBasicEffect.TextureEnabled = true;
            MessageBox.sGUIBasicEffect.OverlayTexture = avatarThumb;
            MessageBox.sGUIBasicEffect.OverlayTextureEnabled = true;
            // Wrapped again defensively, so the index into PLAYERCOLORS is always within the
            // unlocked range.
            int cid = ((mColor + Defines.PLAYERCOLORS_UNLOCKED) % Defines.PLAYERCOLORS_UNLOCKED);
            MessageBox.sGUIBasicEffect.OverlayTint = new Vector4(Defines.PLAYERCOLORS[cid], 1);
            MessageBox.sGUIBasicEffect.Saturation = 1.0f;
            MessageBox.sGUIBasicEffect.CommitChanges();
            MessageBox.sGUIBasicEffect.GraphicsDevice.DrawPrimitives(PrimitiveType.TriangleFan, 12, 2);

            // The custom badge follows the thumbnail's horizontal slide and uses the last model's
            // custom flag so it fades with the thumbnail.
            if (lastCustomModel)
            {
                MessageBox.sGUIBasicEffect.GraphicsDevice.VertexDeclaration = mCustomVertexDeclaration;
                MessageBox.sGUIBasicEffect.GraphicsDevice.Vertices[0].SetSource(mCustomVertexBuffer, 0, 16);
                MessageBox.sGUIBasicEffect.Texture = mCustomTexture;
                MessageBox.sGUIBasicEffect.TextureOffset = Vector2.Zero;
                MessageBox.sGUIBasicEffect.TextureScale = Vector2.One;
                MessageBox.sGUIBasicEffect.OverlayTextureEnabled = false;
                // The thumbnail quad is H/2 tall and centred at mCenter.Y−48, so its bottom edge
                // is at +H/4. The bottom-anchored badge therefore sits on that edge.
                transform.M42 = (int)mCenter.Y - 48 + avatarThumb.Height / 4;
                transform.M11 = 1;
                transform.M22 = 1;

                MessageBox.sGUIBasicEffect.Transform = transform;

                MessageBox.sGUIBasicEffect.CommitChanges();
                MessageBox.sGUIBasicEffect.GraphicsDevice.DrawPrimitives(PrimitiveType.TriangleFan, 0, 2);
            }

            // Name, error and buttons are positioned every frame from mCenter and mSize. OK is
            // right-aligned 16 px left of centre and Delete left-aligned 16 px right of it, so
            // they flank the centre.
            mName.Selected = mSelection == Selections.Name;
            mName.Position = new Vector2(mCenter.X, mCenter.Y - mSize.Y * 0.5f + mName.Text.Font.LineHeight * 1.5f);
            mName.Color = new Vector4(Defines.MESSAGEBOX_COLOR_DEFAULT.X, Defines.MESSAGEBOX_COLOR_DEFAULT.Y, Defines.MESSAGEBOX_COLOR_DEFAULT.Z, mAlpha);
            mName.Draw(MessageBox.sGUIBasicEffect);

            // The error line is drawn 16 px below the name.
            if (mShowError)
            {
                MessageBox.sGUIBasicEffect.Color = MenuItem.COLOR;
                mErrorText.Draw(MessageBox.sGUIBasicEffect, mCenter.X, mName.Position.Y + 16);
            }

            mDeleteItem.Selected = mSelection == Selections.DeleteButton;
            mDeleteItem.Position = new Vector2(mCenter.X + 16, mCenter.Y + mSize.Y * 0.5f - FontManager.Instance.GetFont(MagickaFont.Maiandra20).LineHeight*1.5f);
            mDeleteItem.Draw(MessageBox.sGUIBasicEffect);
            mOkItem.Selected = mSelection == Selections.OkButton;
            mOkItem.Position = new Vector2(mCenter.X - 16, mCenter.Y + mSize.Y * 0.5f - FontManager.Instance.GetFont(MagickaFont.Maiandra20).LineHeight*1.5f);
            mOkItem.Draw(MessageBox.sGUIBasicEffect);


            // Frame-rate-independent easing: each frame keeps 0.001^dt of the remaining distance.
            // At 60 fps that is about 0.891, moving roughly 11% closer per frame, and after one
            // second 0.1% of the gap remains.
            mColorPos = MathHelper.Lerp(mColor, mColorPos, (float)Math.Pow(0.001f, iDeltaTime));

            MessageBox.sGUIBasicEffect.GraphicsDevice.Vertices[0].SetSource(mVertexBuffer, 0, 24);
            MessageBox.sGUIBasicEffect.GraphicsDevice.VertexDeclaration = mVertexDeclaration;

            MessageBox.sGUIBasicEffect.Color = new Vector4(1.0f, 1.0f, 1.0f, mAlpha);
            MessageBox.sGUIBasicEffect.Texture = mMiscTexture;
            MessageBox.sGUIBasicEffect.TextureEnabled = true;
            MessageBox.sGUIBasicEffect.VertexColorEnabled = false;
            MessageBox.sGUIBasicEffect.OverlayTextureEnabled = false;

            // The swatch row's Y. The arrow positions for the Color row reuse this value from
            // transform.M42 after the loop.
            transform.M42 = mCenter.Y - mSize.Y * 0.5f + 128 + 302;
            // Seven swatches are drawn, centred on the slot nearest mColorPos.
            for (int i = -3; i <= 3; i++)
            {
                int n = (((int)Math.Floor(mColorPos + 0.5f) + i) + Defines.PLAYERCOLORS_UNLOCKED) % Defines.PLAYERCOLORS_UNLOCKED;

                // The hovered swatch is drawn at 48 px. With no hover, the current color is
                // enlarged instead; all others are 32 px.
                if (mColorHighlight == n || (mColorHighlight < 0 && n == mColor))
                {
                    transform.M11 = transform.M22 = 48;
                }
                else
                {
                    transform.M11 = transform.M22 = 32;
                }

                float selected = (mColor - mColorPos + 0.5f) % 1.0f;

                if (selected < 0.0f)
                    selected++;
                selected -= 0.5f;
                selected += i;

                transform.M41 = mCenter.X + selected * 32;
                color.X = Defines.PLAYERCOLORS[n].X;
                color.Y = Defines.PLAYERCOLORS[n].Y;
                color.Z = Defines.PLAYERCOLORS[n].Z;
                // Edge fade: swatches within 3 slots of centre are opaque, fading to 0 at 3.5
                // slots. For example |selected| = 3.25 gives (3.5 − 3.25) / 0.5 = 0.5.
                color.W = MathHelper.Clamp((3.5f - Math.Abs(selected)) / 0.5f, 0, 1) * mAlpha;

                MessageBox.sGUIBasicEffect.Transform = transform;
                MessageBox.sGUIBasicEffect.Color = new Vector4(1.0f, 1.0f, 1.0f, color.W);
                MessageBox.sGUIBasicEffect.CommitChanges();
                // Each swatch is two quads: the untinted one at vertices 4–7, then the
                // player-color-tinted one at vertices 0–3 on top.
                MessageBox.sGUIBasicEffect.GraphicsDevice.DrawPrimitives(PrimitiveType.TriangleFan, 4, 2);

                // The tinted layer uses the squared alpha, so it fades out faster than the quad
                // beneath near the strip edges.
                color.W *= color.W;
                MessageBox.sGUIBasicEffect.Color = color;
                MessageBox.sGUIBasicEffect.CommitChanges();
                MessageBox.sGUIBasicEffect.GraphicsDevice.DrawPrimitives(PrimitiveType.TriangleFan, 0, 2);
            }

            // Arrows appear only on the Model row (at the thumbnail height) and the Color row (at
            // the swatch height), 150 px either side of centre.
            switch (mSelection)
            {
                case Selections.Model:
                    mLeftArrow.Position = new Vector2(mCenter.X - 150, mCenter.Y);
                    mRightArrow.Position = new Vector2(mCenter.X + 150, mCenter.Y);
                    mLeftArrow.Draw(MessageBox.sGUIBasicEffect, 32.0f);
                    mRightArrow.Draw(MessageBox.sGUIBasicEffect, 32.0f);
                    break;
                case Selections.Color:
                    mLeftArrow.Position = new Vector2(mCenter.X - 150, transform.M42);
                    mRightArrow.Position = new Vector2(mCenter.X + 150, transform.M42);
                    mLeftArrow.Draw(MessageBox.sGUIBasicEffect, 24.0f);
                    mRightArrow.Draw(MessageBox.sGUIBasicEffect, 24.0f);
                    break;
                case Selections.Name:
                    break;
            }

            MessageBox.sGUIBasicEffect.CurrentTechnique.Passes[0].End();
            MessageBox.sGUIBasicEffect.End();
        }

        /// <summary>
        /// True when the avatar list has this key; the comparison follows the list's own comparer.
        /// </summary>
        internal bool HasAvatar(string iAvatar)
        {
            return mAvatars.ContainsKey(iAvatar);
        }

        /// <summary>
        /// Same key lookup as HasAvatar, exposed publicly.
        /// </summary>
        public bool IsCharacterTemplatePressent(string iName)
        {
            return mAvatars.ContainsKey(iName);
        }
    }
}
