// Stand-in for the XNA 3.1 framework's graphics: a plain device, buffers, declarations, textures and
// effects that keep what they are given and draw nothing (no renderer is available here).
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    public enum BufferUsage { None, WriteOnly }

    public enum PrimitiveType { PointList, LineList, LineStrip, TriangleList, TriangleStrip, TriangleFan }

    public enum VertexElementFormat { Single, Vector2, Vector3, Vector4, Color }

    public enum VertexElementMethod { Default }

    public enum VertexElementUsage { Position, Color, TextureCoordinate, Normal }

    public struct Viewport
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;
    }

    public struct VertexElement
    {
        public short Stream;
        public short Offset;
        public VertexElementFormat VertexElementFormat;
        public VertexElementMethod VertexElementMethod;
        public VertexElementUsage VertexElementUsage;
        public byte UsageIndex;

        public VertexElement(short stream, short offset, VertexElementFormat elementFormat, VertexElementMethod elementMethod, VertexElementUsage elementUsage, byte usageIndex)
        {
            Stream = stream;
            Offset = offset;
            VertexElementFormat = elementFormat;
            VertexElementMethod = elementMethod;
            VertexElementUsage = elementUsage;
            UsageIndex = usageIndex;
        }
    }

    public class VertexDeclaration
    {
        private readonly VertexElement[] mElements;

        public VertexDeclaration(GraphicsDevice graphicsDevice, VertexElement[] elements)
        {
            mElements = elements;
        }
    }

    public class VertexBuffer
    {
        private readonly byte[] mData;

        public VertexBuffer(GraphicsDevice graphicsDevice, int sizeInBytes, BufferUsage usage)
        {
            mData = new byte[sizeInBytes];
        }

        public void SetData<T>(T[] data) where T : struct
        {
            System.Runtime.InteropServices.MemoryMarshal.AsBytes(new ReadOnlySpan<T>(data)).CopyTo(mData);
        }
    }

    public class VertexStream
    {
        public void SetSource(VertexBuffer vb, int offsetInBytes, int vertexStride)
        {
        }
    }

    public class VertexStreamCollection
    {
        /// <summary>
        /// Only stream 0 exists in this stub, so any other index throws, and SetSource keeps
        /// nothing; XNA binds the buffer to the chosen stream.
        /// </summary>
        private readonly VertexStream[] mStreams = { new VertexStream() };

        public VertexStream this[int index] { get { return mStreams[index]; } }
    }

    public class GraphicsDevice
    {
        private readonly VertexStreamCollection mVertices = new VertexStreamCollection();

        public GraphicsDevice()
        {
            // Fixed at 1280 by 720 in this stub; XNA takes the viewport from the device's
            // presentation parameters.
            Viewport = new Viewport { Width = 1280, Height = 720 };
        }

        public Viewport Viewport { get; set; }
        public VertexDeclaration VertexDeclaration { get; set; }
        public VertexStreamCollection Vertices { get { return mVertices; } }

        /// <summary>
        /// Draws nothing in this stub; XNA renders from the bound streams.
        /// </summary>
        public void DrawPrimitives(PrimitiveType primitiveType, int startVertex, int primitiveCount)
        {
        }
    }

    public class Texture2D
    {
        private readonly int mWidth;
        private readonly int mHeight;

        public Texture2D(GraphicsDevice graphicsDevice, int width, int height)
        {
            mWidth = width;
            mHeight = height;
        }

        public int Width { get { return mWidth; } }
        public int Height { get { return mHeight; } }
    }

    public class EffectPass
    {
        public void Begin()
        {
        }

        public void End()
        {
        }
    }

    public class EffectPassCollection
    {
        private readonly EffectPass[] mPasses = { new EffectPass() };

        public EffectPass this[int index] { get { return mPasses[index]; } }
    }

    public class EffectTechnique
    {
        private readonly EffectPassCollection mPasses = new EffectPassCollection();

        public EffectPassCollection Passes { get { return mPasses; } }
    }

    public class Effect
    {
        private readonly GraphicsDevice mGraphicsDevice;
        private readonly EffectTechnique mTechnique = new EffectTechnique();

        protected Effect(GraphicsDevice graphicsDevice)
        {
            mGraphicsDevice = graphicsDevice;
        }

        public GraphicsDevice GraphicsDevice { get { return mGraphicsDevice; } }
        public EffectTechnique CurrentTechnique { get { return mTechnique; } }

        /// <summary>
        /// Begin, End and CommitChanges do nothing here and the technique has a single pass; XNA
        /// applies the effect's state.
        /// </summary>
        public void Begin()
        {
        }

        public void End()
        {
        }

        public void CommitChanges()
        {
        }
    }
}
