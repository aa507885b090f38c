// Stand-in for Unity's cameras, colliders, meshes, textures, the web camera, WWW and immediate-mode GUI (no renderer).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using BigGustave;
using StbImageSharp;

namespace UnityEngine
{
    /// <summary>
    /// Stands in for Unity's cameras, colliders, meshes, textures, web camera, WWW downloads and
    /// immediate-mode GUI without drawing anything: textures are plain colour arrays that PNG
    /// libraries encode and decode, the web camera reads the picture file Player names, and WWW
    /// requests run on the thread pool until isDone turns true.
    /// </summary>
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Transform transform;
    }

    /// <summary>Orthographic, looking along +z.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 10f;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public int cullingMask = -1;

        /// <summary>
        /// The first enabled Camera on an active scene object is returned, whatever its tag, while
        /// Unity returns only cameras tagged MainCamera.
        /// </summary>
        public static Camera main { get { return Player.sceneObjects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); } }

        float unitsPerPixel { get { return orthographicSize * 2 / Screen.height; } }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var d = p - transform.position;
            return new Vector3(Screen.width / 2f + d.x / unitsPerPixel, Screen.height / 2f + d.y / unitsPerPixel, d.z);
        }

        public Ray ScreenPointToRay(Vector3 s)
        {
            var c = transform.position;
            var origin = new Vector3(c.x + (s.x - Screen.width / 2f) * unitsPerPixel, c.y + (s.y - Screen.height / 2f) * unitsPerPixel, c.z);
            return new Ray(origin, Vector3.forward);
        }
    }

    public class Collider : Component
    {
        public Vector3 size = Vector3.one;

        /// <summary>Tests the ray against the collider's axis-aligned bounds around its position.</summary>
        public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = default(RaycastHit);
            var s = transform.lossyScaleOf(size);
            var min = transform.position - s * 0.5f;
            var max = transform.position + s * 0.5f;
            float tMin = 0, tMax = maxDistance;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-6f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
                if (tMin > tMax) return false;
            }
            hit.point = ray.origin + ray.direction * tMin;
            hit.transform = transform;
            return true;
        }
    }

    public class BoxCollider : Collider { }

    internal static class TransformScale
    {
        internal static Vector3 lossyScaleOf(this Transform t, Vector3 v)
        {
            for (var p = t; p != null; p = p.parent) v = new Vector3(v.x * p.localScale.x, v.y * p.localScale.y, v.z * p.localScale.z);
            return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
        }
    }

    public class Light : Behaviour { }

    public class Material
    {
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        public Vector2 mainTextureScale = Vector2.one;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material { get; set; } = new Material();
    }

    public class MeshRenderer : Renderer { }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];

        public void CombineMeshes(CombineInstance[] combine)
        {
            // Only vertices are combined in this stub; Unity's CombineMeshes also merges
            // triangles, normals and the other mesh data.
            vertices = combine.SelectMany(c => c.mesh.vertices.Select(v => c.transform.MultiplyPoint(v))).ToArray();
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public Color[] GetPixels() { return (Color[])pixels.Clone(); }
        public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }
        /// <summary>
        /// Does nothing here, since pixels live only in the array; Unity uploads them to the GPU.
        /// </summary>
        public void Apply() { }

        /// <summary>Rows run bottom to top, as in Unity.</summary>
        public byte[] EncodeToPNG()
        {
            var builder = PngBuilder.Create(width, height, true);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    var c = pixels[y * width + x];
                    builder.SetPixel(new Pixel(toByte(c.r), toByte(c.g), toByte(c.b), toByte(c.a), false), x, height - 1 - y);
                }
            }
            using (var stream = new MemoryStream())
            {
                builder.Save(stream);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Returns true whenever it returns, while Unity returns false for data it cannot decode.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            var image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
            width = image.Width;
            height = image.Height;
            pixels = new Color[width * height];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int i = ((height - 1 - y) * width + x) * 4;
                    pixels[y * width + x] = new Color(image.Data[i] / 255f, image.Data[i + 1] / 255f, image.Data[i + 2] / 255f, image.Data[i + 3] / 255f);
                }
            }
            return true;
        }

        static byte toByte(float f) { return (byte)Math.Round(Mathf.Clamp01(f) * 255); }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        /// <summary>
        /// The rect and pivot are ignored in this stub, while Unity cuts the sprite from that rect
        /// around that pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, name = texture.name }; }
    }

    public struct WebCamDevice
    {
        public string name { get; internal set; }
        public bool isFrontFacing { get; internal set; }
    }

    /// <summary>The one back-facing camera sees the PNG picture that the host names, a blank frame otherwise.</summary>
    public class WebCamTexture : Texture
    {
        Texture2D frame;
        public bool isPlaying { get; private set; }
        public string deviceName { get; private set; }
        public int requestedWidth, requestedHeight;

        public static WebCamDevice[] devices { get { return new[] { new WebCamDevice { name = "Back camera", isFrontFacing = false } }; } }

        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight)
        {
            this.deviceName = deviceName;
            this.requestedWidth = requestedWidth;
            this.requestedHeight = requestedHeight;
            capture();
        }

        void capture()
        {
            frame = new Texture2D(requestedWidth, requestedHeight);
            if (Player.cameraPicture != null) frame.LoadImage(File.ReadAllBytes(Player.cameraPicture));
            else frame.SetPixels(Enumerable.Repeat(Color.white, requestedWidth * requestedHeight).ToArray());
        }

        public override int width { get { return frame.width; } }
        public override int height { get { return frame.height; } }
        public int videoRotationAngle { get { return 0; } }
        public bool videoVerticallyMirrored { get { return false; } }

        public void Play()
        {
            if (!isPlaying) capture();
            isPlaying = true;
        }

        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; }
        public Color[] GetPixels() { return frame.GetPixels(); }
    }

    public class WWWForm
    {
        public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
    }

    /// <summary>GET and POST through HttpClient; file: addresses are read from disk.</summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient();
        volatile bool done;
        public string url { get; private set; }
        public string error { get; private set; }
        public byte[] bytes { get; private set; }
        public bool isDone { get { return done; } }
        public string text { get { return bytes == null ? null : System.Text.Encoding.UTF8.GetString(bytes); } }

        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2) { name = url };
                try { t.LoadImage(bytes); }
                catch (Exception) { }
                return t;
            }
        }

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            if (url.StartsWith("file:"))
            {
                try { bytes = File.ReadAllBytes(new Uri(url).LocalPath); }
                catch (Exception e) { error = e.Message; }
                done = true;
                return;
            }
            Task.Run(() => send(postData, headers));
        }

        async Task send(byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null) request.Content = new ByteArrayContent(postData);
                foreach (var h in headers ?? new Dictionary<string, string>())
                {
                    if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
                    {
                        request.Content.Headers.Remove(h.Key);
                        request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                }
                var response = await client.SendAsync(request);
                bytes = await response.Content.ReadAsByteArrayAsync();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            done = true;
        }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>
        /// Only the text is recorded for the host to inspect; position and style are ignored and
        /// nothing is drawn, unlike Unity.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style = null) { Player.guiLabels.Add(text); }
    }

    public class Canvas : Behaviour { }

    public class CanvasRenderer : Component { }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}
