// Stand-in for the XNA 3.1 framework's Game class and content manager. Run calls Initialize, then
// Update and Draw about 60 times a second until Exit is called or a line (or the end) arrives on
// standard input, which stands in for the user closing the window. Loaded textures are blank
// placeholders.
using System;
using System.Diagnostics;
using System.Threading;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentManager
    {
        public T Load<T>(string assetName)
        {
            if (typeof(T) == typeof(Texture2D))
                return (T)(object)new Texture2D(null, 64, 64);
            throw new NotSupportedException("No content pipeline: " + assetName);
        }
    }
}

namespace Microsoft.Xna.Framework
{
    using Microsoft.Xna.Framework.Content;

    public class GameTime
    {
        private readonly TimeSpan mTotalGameTime;
        private readonly TimeSpan mElapsedGameTime;

        public GameTime(TimeSpan totalGameTime, TimeSpan elapsedGameTime)
        {
            mTotalGameTime = totalGameTime;
            mElapsedGameTime = elapsedGameTime;
        }

        public TimeSpan TotalGameTime { get { return mTotalGameTime; } }
        public TimeSpan ElapsedGameTime { get { return mElapsedGameTime; } }
    }

    public class Game : IDisposable
    {
        private static readonly TimeSpan sTargetElapsedTime = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);

        private readonly ContentManager mContent = new ContentManager();
        private readonly GraphicsDevice mGraphicsDevice = new GraphicsDevice();
        private readonly Stopwatch mClock = new Stopwatch();
        private TimeSpan mLastTick;
        private bool mInitialized;
        private bool mExited;
        private volatile bool mCloseRequested;

        public ContentManager Content { get { return mContent; } }
        public GraphicsDevice GraphicsDevice { get { return mGraphicsDevice; } }

        public void Run()
        {
            Thread input = new Thread(() => { Console.In.ReadLine(); mCloseRequested = true; });
            input.IsBackground = true;
            input.Start();
            while (!mExited)
            {
                if (mCloseRequested)
                {
                    Exit();
                    break;
                }
                Tick();
                TimeSpan wait = mLastTick + sTargetElapsedTime - mClock.Elapsed;
                if (wait > TimeSpan.Zero)
                    Thread.Sleep(wait);
            }
        }

        /// <summary>One frame: Initialize on the first, then Update and Draw.</summary>
        public void Tick()
        {
            if (!mInitialized)
            {
                mInitialized = true;
                mClock.Start();
                Initialize();
            }
            TimeSpan now = mClock.Elapsed;
            GameTime time = new GameTime(now, now - mLastTick);
            mLastTick = now;
            Update(time);
            Draw(time);
        }

        /// <summary>Ends the game: raises OnExiting once and stops the loop.</summary>
        public void Exit()
        {
            if (mExited)
                return;
            mExited = true;
            OnExiting(this, EventArgs.Empty);
        }

        protected virtual void Initialize()
        {
        }

        protected virtual void Update(GameTime gameTime)
        {
        }

        protected virtual void Draw(GameTime gameTime)
        {
        }

        protected virtual void OnExiting(object sender, EventArgs args)
        {
        }

        public void Dispose()
        {
        }
    }
}
