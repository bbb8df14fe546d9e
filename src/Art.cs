using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace TeldaRen {
// Vector pictures drawn with GDI+: the app icon, avatars, rank emblems and small pictograms
internal static class Art {
	/// <summary>
	/// Draws the rank-3 emblem, unlocked and with no pulse, filling the square. The caller owns the
	/// bitmap and must dispose it.
	/// </summary>
	public static Bitmap AppIcon(int size) {
		var bmp = new Bitmap(size, size);
		using (var g = Graphics.FromImage(bmp)) {
			g.SmoothingMode = SmoothingMode.AntiAlias;
			Emblem(g, 3, new RectangleF(0, 0, size, size), 0, false);
		}
		return bmp;
	}

	/// <summary>
	/// Example: hue 0 gives c = .4675, x = 0 and m = .3825, so (216, 97, 97) once the casts
	/// truncate.
	/// </summary>
	static Color Hue(int hue) {
		// HSV with fixed saturation and value; -1 means none and gives a neutral grey
		if (hue < 0) return Color.FromArgb(110, 116, 128);
		// hue % 360 turns 360 back into 0, so h stays in [0, 6) and exactly one of the six
		// branches below applies.
		double h = (hue % 360) / 60.0, s = .55, v = .85, c = v * s, x = c * (1 - Math.Abs(h % 2 - 1)), m = v - c;
		double r = 0, gg = 0, b = 0;
		if (h < 1) { r = c; gg = x; } else if (h < 2) { r = x; gg = c; } else if (h < 3) { gg = c; b = x; }
		else if (h < 4) { gg = x; b = c; } else if (h < 5) { r = x; b = c; } else { r = c; b = x; }
		return Color.FromArgb((int)((r + m) * 255), (int)((gg + m) * 255), (int)((b + m) * 255));
	}

	// A round avatar: the photo clipped to a circle, else a disc in the player's hue with an initial
	public static void Avatar(Graphics g, RectangleF r, int hue, string name, Image photo) {
		using (var circle = new GraphicsPath()) {
			circle.AddEllipse(r);
			// A photo gets no initial: only the clipped image is drawn, and the method returns
			// early.
			if (photo != null) {
				// Restore undoes the clip and the interpolation mode, so the caller's Graphics
				// comes back unchanged.
				GraphicsState st = g.Save();
				g.SetClip(circle, CombineMode.Intersect);
				g.InterpolationMode = InterpolationMode.HighQualityBicubic;
				g.DrawImage(photo, r);
				g.Restore(st);
				return;
			}
			using (var b = new SolidBrush(Hue(hue))) g.FillPath(b, circle);
		}
		// A null or empty name shows "?". Otherwise the first character is shown, upper-cased the
		// same way in every culture.
		string initial = string.IsNullOrEmpty(name) ? "?" : name.Substring(0, 1).ToUpperInvariant();
		UiStyle.DrawText(g, initial, UiStyle.HeadingFont(r.Height * .45f, true), Color.White, r, 1);
	}

	static PointF[] Shield(RectangleF r) {
		float x = r.X, y = r.Y, w = r.Width, h = r.Height;
		return new[] {
			new PointF(x + w * .5f, y), new PointF(x + w, y + h * .18f), new PointF(x + w * .92f, y + h * .62f),
			new PointF(x + w * .5f, y + h), new PointF(x + w * .08f, y + h * .62f), new PointF(x, y + h * .18f)
		};
	}

	static PointF[] Chevron(RectangleF r, float top) {
		float x = r.X, w = r.Width, h = r.Height, y = r.Y + h * top;
		return new[] {
			new PointF(x + w * .25f, y), new PointF(x + w * .5f, y + h * .12f), new PointF(x + w * .75f, y),
			new PointF(x + w * .75f, y + h * .08f), new PointF(x + w * .5f, y + h * .2f), new PointF(x + w * .25f, y + h * .08f)
		};
	}

	// The emblem of rank i: a shield in the rank's colour that gains one more feature at each rank,
	// from a bare IRON shield to RADIANT's rays; pulse (0..1) drives a soft glow
	public static void Emblem(Graphics g, int i, RectangleF r, float pulse, bool locked) {
		// Only the colour index is clamped to Ranks.All. The feature tests below use i as given,
		// so an i past the last rank still gets every feature. A locked emblem is grey and has no
		// glow.
		Color c = locked ? Color.FromArgb(96, 100, 108) : Ranks.All[Math.Max(0, Math.Min(Ranks.All.Length - 1, i))].Color;
		float cx = r.X + r.Width / 2, cy = r.Y + r.Height / 2;
		if (!locked) using (var glow = new GraphicsPath()) {
			// The glow radius runs from .42 to .50 of the width (26.9 to 32 px at 64 px). Its
			// centre alpha runs from 40 to 90.
			float gr = r.Width * (.42f + .08f * pulse);
			glow.AddEllipse(cx - gr, cy - gr, gr * 2, gr * 2);
			using (var pg = new PathGradientBrush(glow)) {
				pg.CenterColor = UiStyle.WithAlpha(c, (int)(40 + 50 * pulse)); pg.SurroundColors = new[] { UiStyle.WithAlpha(c, 0) };
				g.FillPath(pg, glow);
			}
		}
		// RADIANT: rays behind the shield
		if (i >= 8)
			using (var p = new Pen(UiStyle.WithAlpha(c, locked ? 90 : 200), Math.Max(1, r.Width * .03f)))
				for (int k = 0; k < 12; k++) {
					// There are twelve rays, 30° apart, all starting at .36 of the width. Even
					// rays reach .5 and odd rays .44.
					double a = k * Math.PI / 6;
					float r0 = r.Width * .36f, r1 = r.Width * (k % 2 == 0 ? .5f : .44f);
					g.DrawLine(p, cx + (float)Math.Cos(a) * r0, cy + (float)Math.Sin(a) * r0, cx + (float)Math.Cos(a) * r1, cy + (float)Math.Sin(a) * r1);
				}
		// Rays and wings are drawn before the shield so that it covers their inner ends. At 64 px
		// the body is 38.4 by 46.08, inset 12.8 and 8.96 on each side.
		RectangleF body = RectangleF.Inflate(r, -r.Width * .2f, -r.Height * .14f);
		// ASCENDANT and up: wings either side
		if (i >= 6)
			using (var b = new SolidBrush(UiStyle.Mix(c, Color.Black, .25f)))
				for (int side = -1; side <= 1; side += 2) {
					float ex = side < 0 ? body.X : body.Right;
					g.FillPolygon(b, new[] { new PointF(ex, body.Y + body.Height * .2f), new PointF(ex + side * r.Width * .18f, body.Y + body.Height * .05f),
						new PointF(ex + side * r.Width * .1f, body.Y + body.Height * .55f), new PointF(ex, body.Y + body.Height * .6f) });
				}
		// An angle of 90 runs the gradient from light at the top to dark at the bottom. The
		// chevrons below number i − 1, capped at 3: none up to i = 1, and three from i = 4.
		using (var lb = new LinearGradientBrush(r, UiStyle.Mix(c, Color.White, .25f), UiStyle.Mix(c, Color.Black, .45f), 90))
			g.FillPolygon(lb, Shield(body));
		using (var p = new Pen(UiStyle.Mix(c, Color.White, .5f), Math.Max(1, r.Width * .025f))) {
			g.DrawPolygon(p, Shield(body));
			// BRONZE and up: an inner rim
			if (i >= 1) g.DrawPolygon(p, Shield(RectangleF.Inflate(body, -body.Width * .14f, -body.Height * .12f)));
		}
		// SILVER, GOLD, PLATINUM: one, two, three chevrons
		using (var b = new SolidBrush(UiStyle.Mix(c, Color.White, .65f)))
			for (int k = 0; k < Math.Min(3, i - 1); k++) g.FillPolygon(b, Chevron(body, .3f + k * .17f));
		// DIAMOND and up: a gem on top
		if (i >= 5)
			using (var b = new SolidBrush(Color.FromArgb(235, 248, 255))) {
				// At 64 px the gem is 8.96 wide, and its centre sits about 3.6 px above the top of
				// the body.
				float gw = r.Width * .14f, gy = body.Y - gw * .4f;
				g.FillPolygon(b, new[] { new PointF(cx, gy - gw * .6f), new PointF(cx + gw * .5f, gy), new PointF(cx, gy + gw * .7f), new PointF(cx - gw * .5f, gy) });
			}
		// IMMORTAL and up: a crown of spikes
		if (i >= 7)
			using (var b = new SolidBrush(UiStyle.Mix(c, Color.White, .4f)))
				for (int k = -2; k <= 2; k++) {
					// This gives four spikes, at ±.09 and ±.18 of the width, which leaves the
					// centre to the gem.
					if (k == 0) continue;
					float sx = cx + k * r.Width * .09f, sy = body.Y + body.Height * .04f;
					g.FillPolygon(b, new[] { new PointF(sx - r.Width * .035f, sy), new PointF(sx, sy - r.Height * .14f), new PointF(sx + r.Width * .035f, sy) });
				}
		// The veil is drawn last, so it dims everything inside the shield outline. Rays, wings and
		// anything beyond the outline keep their grey.
		if (locked)
			using (var veil = new SolidBrush(Color.FromArgb(110, 20, 22, 26))) g.FillPolygon(veil, Shield(body));
	}

	/// <summary>
	/// Pen widths never drop below 1 px, so the pictograms still show at small sizes.
	/// </summary>
	public static void Trophy(Graphics g, RectangleF r, Color color) {
		float x = r.X, y = r.Y, w = r.Width, h = r.Height;
		using (var b = new SolidBrush(color))
		using (var p = new Pen(color, Math.Max(1, w * .1f))) {
			// In GDI+ a sweep from 0 to 180 degrees passes through the bottom, so the cup is the
			// lower half of an ellipse whose top lies above r.
			g.FillPie(b, x + w * .22f, y - h * .4f, w * .56f, h * .95f, 0, 180);
			// The left handle is the left half of a small ellipse (90 to 270). The next line
			// mirrors it on the right.
			g.DrawArc(p, x + w * .04f, y + h * .1f, w * .3f, h * .32f, 90, 180);
			g.DrawArc(p, x + w * .66f, y + h * .1f, w * .3f, h * .32f, 270, 180);
			g.FillRectangle(b, x + w * .44f, y + h * .5f, w * .12f, h * .25f);
			g.FillRectangle(b, x + w * .26f, y + h * .78f, w * .48f, h * .14f);
		}
	}

	public static void Medal(Graphics g, RectangleF r, Color color) {
		float x = r.X, y = r.Y, w = r.Width, h = r.Height;
		using (var b = new SolidBrush(color))
		using (var p = new Pen(color, Math.Max(1, w * .12f))) {
			g.DrawLine(p, x + w * .28f, y, x + w * .45f, y + h * .42f);
			g.DrawLine(p, x + w * .72f, y, x + w * .55f, y + h * .42f);
			g.FillEllipse(b, x + w * .2f, y + h * .38f, w * .6f, h * .6f);
		}
	}

	public static void Swords(Graphics g, RectangleF r, Color color) {
		float x = r.X, y = r.Y, w = r.Width, h = r.Height;
		using (var p = new Pen(color, Math.Max(1, w * .11f))) {
			g.DrawLine(p, x + w * .1f, y + h * .1f, x + w * .8f, y + h * .8f);
			g.DrawLine(p, x + w * .9f, y + h * .1f, x + w * .2f, y + h * .8f);
			g.DrawLine(p, x + w * .55f, y + h * .85f, x + w * .85f, y + h * .55f);
			g.DrawLine(p, x + w * .45f, y + h * .85f, x + w * .15f, y + h * .55f);
		}
	}
}
}
