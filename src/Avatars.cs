/*
 * Loads, caches and prepares profile pictures: Get looks in a memory dictionary, then in the
 * on-disk cache folder, and otherwise starts one background download per name. The download writes
 * the file to disk, then through Tracker.Post clears the in-flight mark and calls Online.Notify so
 * callers can ask again. SetMine turns a chosen picture into a 160x160 JPEG at me.jpg and sets
 * AvatarOp to 1 so Online uploads it. RemoveMine deletes that file and sets AvatarOp to 2 or 0.
 * Mine reads me.jpg lazily, and ResetMine drops it so the next read reloads.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;

namespace TeldaRen {
  // Photos de profil façon CS2 : rondes, cadrées, mises en cache.
  static class Avatars {
    public const int Size = 160; // côté du carré, en pixels

    // "uuid-v4.jpg" : le serveur n'accepte QUE ce format. Et le client n'écrit
    // jamais sur le disque un nom venu du réseau qui n'y correspond pas.
    static readonly Regex FileOk = new Regex(@"^[0-9a-f-]{36}\.(jpg|png)$");

    /// <summary>
    /// Loaded images by file name; a null value records a failed download so Get stops retrying
    /// that name.
    /// </summary>
    static readonly Dictionary<string, Image> mem = new Dictionary<string, Image>();
    /// <summary>
    /// Names with a download in flight, added in Get and removed in the posted callback, so
    /// repeated Get calls start only one request.
    /// </summary>
    static readonly HashSet<string> loading = new HashSet<string>();

    public static string MinePath { get { return Path.Combine(Game.Root, "me.jpg"); } }
    static string Cache { get { return Path.Combine(Game.Root, "avatars"); } }

    static Image mine; static bool mineLoaded;
    public static Image Mine {
      // mineLoaded is set even when Load returns null, so a missing me.jpg is not re-read on every
      // access.
      get { if (!mineLoaded) { mineLoaded = true; mine = Load(MinePath); } return mine; }
    }
    /// <summary>
    /// Must run after me.jpg changes, or Mine keeps returning the old image.
    /// </summary>
    static void ResetMine() { if (mine != null) mine.Dispose(); mine = null; mineLoaded = false; }

    /// <summary>
    /// Returns null while the image is unavailable; the caller gets the image only by calling again
    /// after Online.Updated fires.
    /// </summary>
    public static Image Get(string file) {
      if (string.IsNullOrEmpty(file) || !FileOk.IsMatch(file)) return null;
      Image img; if (mem.TryGetValue(file, out img)) return img;
      string path = Path.Combine(Cache, file);
      if (File.Exists(path)) { img = Load(path); mem[file] = img; return img; }
      if (!loading.Add(file)) return null; // déjà en cours
      string cdn = Online.Api + "/avatar?f=";
      ThreadPool.QueueUserWorkItem(delegate {
        byte[] data = null;
        try {
          ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
          using (var wc = new WebClient()) {
            wc.Headers[HttpRequestHeader.UserAgent] = "TeldaRen";
            data = wc.DownloadData(cdn + file);
          }
          // Empty or oversized responses are not written, so the callback below caches null for
          // them; a written file is not put in mem here, and the next Get loads it from disk.
          if (data.Length > 0 && data.Length < 200000) {
            Directory.CreateDirectory(Cache);
            File.WriteAllBytes(path, data);
          }
        } catch (Exception e) { Log.Write("avatar dl " + file + " " + e.Message); }
        Tracker.Post(delegate {
          loading.Remove(file);
          if (!File.Exists(path)) mem[file] = null; // ne pas recharger sans cesse une image HS
          Online.Notify();
        });
      });
      return null;
    }

    // Copie en mémoire : le fichier n'est jamais verrouillé.
    static Image Load(string path) {
      try {
        if (!File.Exists(path)) return null;
        // The bytes are read up front and copied into a new Bitmap before the stream closes, so
        // the result does not depend on the stream or file; any failure gives null.
        using (var ms = new MemoryStream(File.ReadAllBytes(path)))
        using (Image img = Image.FromStream(ms)) return new Bitmap(img);
      } catch { return null; }
    }

    // Nouvelle photo : redimensionnée côté client en 160x160 JPEG, max ~60 Ko, EXIF
    // respecté (photos de téléphone à l'envers sinon), le fichier source JAMAIS envoyé.
    public static bool SetMine(string source, out string error) {
      error = "";
      try {
        byte[] raw = File.ReadAllBytes(source);
        // The limit is 31457280 bytes, checked before decoding.
        if (raw.Length > 30 * 1024 * 1024) { error = Localizer.Translate("Image trop lourde (30 Mo max).", "Image too large (30 MB max)."); return false; }
        using (var ms = new MemoryStream(raw))
        using (Image src = Image.FromStream(ms)) {
          // Rotation runs before measuring, because a 90° turn swaps width and height.
          Orient(src);
          int s = Math.Min(src.Width, src.Height); // recadrage au centre, carré
          // For a 4000x3000 photo, s is 3000 and the crop starts at (500, 0).
          var rect = new Rectangle((src.Width - s) / 2, (src.Height - s) / 2, s, s);
          using (var bmp = new Bitmap(Size, Size, PixelFormat.Format24bppRgb)) {
            using (Graphics g = Graphics.FromImage(bmp)) {
              // The target has no alpha channel, so transparent areas of a PNG come out black.
              g.Clear(Color.Black);
              g.InterpolationMode = InterpolationMode.HighQualityBicubic;
              g.PixelOffsetMode = PixelOffsetMode.HighQuality;
              g.DrawImage(src, new Rectangle(0, 0, Size, Size), rect, GraphicsUnit.Pixel);
            }
            Directory.CreateDirectory(Game.Root);
            string tmp = MinePath + ".tmp";
            // Qualities 88, 75 and 60 are tried in order, stopping at the first file under 61440
            // bytes; if none fits, the quality-60 file is kept.
            foreach (long q in new long[] { 88, 75, 60 }) { // baisse la qualité tant que > 60 Ko
              Jpeg(bmp, tmp, q);
              if (new FileInfo(tmp).Length < 61440) break;
            }
            // File.Move throws when the target exists, hence the delete first.
            if (File.Exists(MinePath)) File.Delete(MinePath);
            File.Move(tmp, MinePath);
          }
        }
        ResetMine();
        // AvatarOp 1 is the pending-upload mark read by Online.AvatarPayload.
        Game.CurrentProfile.AvatarOp = 1; Game.Save(true);
        return true;
      } catch (Exception e) { Log.Write("avatar set " + e.Message); error = Localizer.Translate("Image illisible. Choisis un JPEG ou un PNG.", "Can't read this image. Pick a JPEG or PNG."); return false; }
    }

    public static void RemoveMine() {
      try { if (File.Exists(MinePath)) File.Delete(MinePath); } catch {}
      ResetMine();
      // With no server-side avatar (empty Avatar) there is nothing to remove, so 0.
      Game.CurrentProfile.AvatarOp = Game.CurrentProfile.Avatar.Length > 0 ? 2 : 0; // 2 = retrait côté serveur
      Game.Save(true);
    }

    static void Jpeg(Bitmap b, string path, long quality) {
      ImageCodecInfo jpg = null;
      // The last encoder whose FormatID matches JPEG is used.
      foreach (ImageCodecInfo c in ImageCodecInfo.GetImageEncoders()) if (c.FormatID == ImageFormat.Jpeg.Guid) jpg = c;
      using (var p = new EncoderParameters(1)) {
        p.Param[0] = new EncoderParameter(Encoder.Quality, quality);
        b.Save(path, jpg, p);
      }
    }
    static void Orient(Image img) {
      // Reads the first byte of property 0x112 and rotates for values 3, 6 and 8; any other value
      // leaves the image as is.
      if (Array.IndexOf(img.PropertyIdList, 0x112) < 0) return;
      int o = img.GetPropertyItem(0x112).Value[0];
      RotateFlipType r = o == 3 ? RotateFlipType.Rotate180FlipNone : o == 6 ? RotateFlipType.Rotate90FlipNone :
        o == 8 ? RotateFlipType.Rotate270FlipNone : RotateFlipType.RotateNoneFlipNone;
      if (r != RotateFlipType.RotateNoneFlipNone) img.RotateFlip(r);
    }
  }
}
