/*
 * Draws a custom-painted Windows Forms panel showing the player's profile header, a live session
 * block, day stats and a tabbed area with a leaderboard, an achievement grid and weekly targets,
 * plus modal sheets for ranks, a player card, name and photo setup, and settings. Each paint
 * rebuilds a list of hit regions while it draws, and the mouse handlers look up the topmost region
 * to set the hover key, show tooltips and run click actions. Static events from Tracker, Game and
 * Online request repaints, and a 40 ms timer drives pulsing effects and the toast queue. Scroll
 * extents and the partial-redraw rectangles are measured during painting and read later by the
 * wheel, tick and timer handlers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace TeldaRen
{
    /// <summary>
    /// Owns one child control, the name TextBox. Everything else is painted in Draw, and clicks are
    /// routed through the hits list rather than through child controls.
    /// </summary>
    internal class RankedPanel : Control
    {
        /// <summary>
        /// Seconds a toast stays up. Animate moves to the next queued toast once this age is
        /// passed, and DrawToast uses the same value so the fade-out reaches zero at exactly this
        /// age.
        /// </summary>
        const double ToastLife = 5;

        /// <summary>
        /// Matches the whole string: 2 to 20 letters, digits, underscores, dots, hyphens or spaces.
        /// Join and Offline trim the input and collapse runs of whitespace before testing, so "  a
        /// b " becomes "a b", which is 3 characters and passes.
        /// </summary>
        static readonly Regex NameOk = new Regex(@"^[\p{L}\p{N}_.\- ]{2,20}$");

        /// <summary>
        /// Cleared and refilled on every Draw in paint order. HitAt scans it from the end, so
        /// whatever was drawn last wins a point that is covered by several regions.
        /// </summary>
        readonly List<Hit> hits = new List<Hit>();
        /// <summary>
        /// Ticks about 25 times a second. It is started only in OnHandleCreated and stopped in
        /// Dispose, and each tick calls Animate through UiStyle.Safe.
        /// </summary>
        readonly Timer anim = new Timer { Interval = 40 };
        /// <summary>
        /// Shown only while the setup sheet is open. SetupOverlay moves and resizes it on every
        /// paint, so its Bounds are always taken from the last layout.
        /// </summary>
        readonly TextBox nameBox = new TextBox();
        /// <summary>
        /// Pending toasts in arrival order. Only the head is shown, as the toast field, and
        /// NextToast pulls the next one when the current toast expires or is clicked.
        /// </summary>
        readonly Queue<ToastMsg> toasts = new Queue<ToastMsg>();
        /// <summary>
        /// Hit keys of the form "ach" plus an index that the mouse has passed over. Fresh treats
        /// these achievements as no longer new. The set lives only as long as this control.
        /// </summary>
        readonly HashSet<string> seen = new HashSet<string>();

        /// <summary>
        /// The toast on screen, or null. toastAt is its start time, and every fade, slide and spark
        /// in DrawToast is timed from it.
        /// </summary>
        ToastMsg toast;
        DateTime toastAt;
        /// <summary>
        /// Scroll offsets in pixels for the left column (wide layout), the right or single column,
        /// and the open overlay, each paired with the content height measured on the last paint.
        /// Clamp and Fit keep each offset between 0 and content minus Height.
        /// </summary>
        int scrollL, scrollR, scrollO, contentL, contentR, contentO;
        /// <summary>
        /// Set by each Draw. OnMouseWheel reads it together with colL to decide which column
        /// scrolls under the pointer.
        /// </summary>
        bool wide;
        RectangleF colL;
        int tab;                     // 0 classement · 1 succès · 2 hebdo
        Online.Row card;             // joueur affiché en détail
        /// <summary>
        /// Key of the hit region under the mouse, or null. The drawing code compares it with its
        /// own keys to paint hover states.
        /// </summary>
        string hot;
        PointF mouse;
        /// <summary>
        /// Filled in by Draw. OnTick invalidates sessionR, the idle blink in Animate invalidates
        /// emblemR and dotR, and toastR is set to Empty when no toast is showing.
        /// </summary>
        RectangleF emblemR, dotR, toastR, sessionR;  // zones à re-dessiner
        /// <summary>
        /// Recomputed from the device DPI on every Draw as DpiX / 96, so 144 dpi gives 1.5. The
        /// wheel step and all measurements are multiplied by it.
        /// </summary>
        float s = 1f;                // facteur de zoom de l'interface
        /// <summary>
        /// A negative or out-of-range value makes WeeklyTab choose the first uncleared target the
        /// next time it draws.
        /// </summary>
        int weekIdx = -1;            // défi affiché (page « par semaine »)
        bool focusPending;           // focus demandé avant d'avoir une fenêtre
        /// <summary>
        /// Open and Close set this value. Draw uses it to pick the overlay painter, and OnMouseUp
        /// compares it before and after a click to choose a sound.
        /// </summary>
        string overlay = "";         // "" · setup · ranks · card · settings
        /// <summary>
        /// Validation message shown under the name field. Join sets it and Open("setup") clears it.
        /// </summary>
        string setupError = "";
        /// <summary>
        /// Message returned when setting the local photo fails. Open("setup") clears it and
        /// PickPhoto sets it.
        /// </summary>
        string photoError = "";

        public RankedPanel()
        {
            // All drawing happens in OnPaint into a back buffer. ResizeRedraw repaints the whole
            // control on resize because the layout depends on its size, and Selectable lets it
            // take focus so the Escape key reaches OnKeyDown.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw |
                     ControlStyles.Selectable | ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer, true);
            BackColor = UiStyle.Bg;
            MinimumSize = new Size(240, 160);

            nameBox.BorderStyle = BorderStyle.None;
            nameBox.MaxLength = 20;
            nameBox.Visible = false;
            // Enter submits the name and Escape closes the sheet. SuppressKeyPress keeps the
            // TextBox from also handling the key as typed input.
            nameBox.KeyDown += (o, e) =>
            {
                if (e.KeyCode == Keys.Return) { e.SuppressKeyPress = true; UiStyle.Safe(Join); }
                else if (e.KeyCode == Keys.Escape) { e.SuppressKeyPress = true; Close(); }
            };
            Controls.Add(nameBox);

            // UiStyle.Safe wraps each tick, so Animate is never called bare from the timer.
            anim.Tick += (o, e) => UiStyle.Safe(Animate);

            // These are static events, so Dispose must remove every one of them. Otherwise the
            // static event would keep this control reachable and keep calling into it after
            // disposal.
            Tracker.Ticked += OnTick;
            Game.Toast += OnToast;
            Game.Changed += OnChanged;
            Online.Updated += OnChanged;

            // First run: the profile has not answered the online question yet. The handle does not
            // exist at this point, so Open records focusPending instead of focusing the box.
            if (!Game.CurrentProfile.Asked) Open("setup");
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            // Work that needs a window runs here: the timer, the first leaderboard refresh
            // (passing whether syncing is possible) and the deferred focus.
            base.OnHandleCreated(e);
            anim.Start();
            Online.Refresh(Online.CanSync);
            if (focusPending)
            {
                focusPending = false;
                // BeginInvoke runs FocusName after the current message is handled, once the
                // control is in place in its parent.
                BeginInvoke(new Action(FocusName));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The subscriptions removed here mirror the four added in the constructor.
                anim.Stop(); anim.Dispose();
                Tracker.Ticked -= OnTick;
                Game.Toast -= OnToast;
                Game.Changed -= OnChanged;
                Online.Updated -= OnChanged;
            }
            base.Dispose(disposing);
        }

        // ------------------------------------------------------------ états
        void OnTick()
        {
            // A hidden control or one without a handle has nothing to repaint.
            if (!Visible || !IsHandleCreated) return;
            // Pendant une session, seule la ligne des XP change : on ne
            // redessine que la bande de session.
            if (Tracker.Playing && sessionR.Height > 0) Invalidate(Rectangle.Ceiling(sessionR));
            else Invalidate();
        }

        /// <summary>
        /// Shared handler for Game.Changed and Online.Updated. Any profile or leaderboard change
        /// repaints everything.
        /// </summary>
        void OnChanged() { if (IsHandleCreated) Invalidate(); }

        void OnToast(char glyph, string title, string text, int xp)
        {
            // A new toast starts at once only when none is showing. Otherwise it waits in the
            // queue, so toasts appear one at a time in arrival order.
            toasts.Enqueue(new ToastMsg { Glyph = glyph, Title = title, Text = text, Xp = xp });
            if (toast == null) NextToast();
        }

        void NextToast()
        {
            // Sets toast to the next queued message, or to null when the queue is empty. Resetting
            // toastAt starts the new toast's animations at age zero. The sound plays only when a
            // toast actually appears.
            toast = toasts.Count > 0 ? toasts.Dequeue() : null;
            toastAt = DateTime.Now;
            if (toast != null) SoundEffects.Play(SoundEffects.SoundCue.Unlock);
            if (IsHandleCreated) Invalidate();
        }

        void Animate()
        {
            if (!Visible || !IsHandleCreated) return;

            // While a session is being tracked or focus is elsewhere, OnTick drives the repaints.
            // The idle effects below run only otherwise.
            bool live = Tracker.Playing || !Tracker.Focused;
            if (!live)
            {
                // The rank and card sheets draw pulsing emblems everywhere, so they are repainted
                // whole on every tick.
                if (overlay == "ranks" || overlay == "card") { Invalidate(); return; }
                // TickCount is in milliseconds, so this is true for 40 of every 80 ms, which is
                // roughly every other tick of the 40 ms timer. For example, 1030 gives 70 and is
                // skipped, while 1050 gives 10 and repaints.
                if (Environment.TickCount % 80 < 40)
                {
                    Invalidate(Rectangle.Ceiling(emblemR));
                    Invalidate(Rectangle.Ceiling(dotR));
                }
                // Achievements unlocked in the last day glow, so the tab is repainted only while
                // at least one of them is still unseen.
                if (tab == 1 && overlay == "" && HasFresh()) Invalidate();
            }
            if (toast != null)
            {
                // The old toast's area is invalidated before NextToast swaps in the next one, so
                // the old banner is erased. Before expiry, the area is repainted every tick to
                // animate it.
                if ((DateTime.Now - toastAt).TotalSeconds > ToastLife)
                {
                    Invalidate(Rectangle.Ceiling(toastR));
                    NextToast();
                }
                else Invalidate(Rectangle.Ceiling(toastR));
            }
        }

        /// <summary>
        /// A sine wave mapped into the range 0 to 1 with a period of about 2.64 seconds (2π × 420
        /// ms). At TickCount 0 it gives 0.5. Emblems, dots and glows all read the same phase.
        /// </summary>
        static float Pulse { get { return (float)(.5 + .5 * Math.Sin(Environment.TickCount / 420.0)); } }

        void FocusName()
        {
            // The deferred call can arrive after the sheet was closed. In that case the hidden box
            // must not take focus.
            if (!nameBox.Visible) return;
            nameBox.Focus();
            nameBox.SelectAll();
        }

        void Open(string what)
        {
            overlay = what;
            // Each overlay opens at the top.
            scrollO = 0;
            if (what == "setup")
            {
                setupError = ""; photoError = "";
                // Prefills the field with the saved name. Join and Offline read the box's text,
                // not the profile.
                nameBox.Text = Game.CurrentProfile.Name;
                nameBox.Visible = true;
                if (IsHandleCreated) BeginInvoke(new Action(FocusName));
                else focusPending = true;  // l'hôte crée la vue avant de l'ajouter
            }
            else nameBox.Visible = false;
            Invalidate();
        }

        void Close()
        {
            // Closing the first-run setup sheet without choosing counts as staying offline, and it
            // is saved so the prompt does not come back.
            if (overlay == "setup" && !Game.CurrentProfile.Asked)
            {
                Game.CurrentProfile.Asked = true;
                Game.CurrentProfile.Online = false;
                Game.Save(true);
            }
            overlay = "";
            nameBox.Visible = false;
            Invalidate();
        }

        void Join()
        {
            // Collapses inner whitespace to single spaces after trimming, then tests the whole
            // result against NameOk. On failure the sheet stays open with a message and the error
            // sound.
            string name = Regex.Replace(nameBox.Text.Trim(), @"\s+", " ");
            if (!NameOk.IsMatch(name))
            {
                setupError = Localizer.Translate("2 à 20 caractères : lettres, chiffres, espace, _ . -",
                                 "2–20 characters: letters, digits, space, _ . -");
                SoundEffects.Play(SoundEffects.SoundCue.Error);
                Invalidate();
                return;
            }

            Game.CurrentProfile.Name = name;
            Game.CurrentProfile.Online = true;
            Game.CurrentProfile.Asked = true;
            // The name, Online and Asked flags are saved together before the sheet closes and the
            // leaderboard refresh is requested.
            Game.Save(true);

            overlay = "";
            nameBox.Visible = false;
            Online.Refresh(true);
            Invalidate();
        }

        void Offline()
        {
            Game.CurrentProfile.Online = false;
            Game.CurrentProfile.Asked = true;
            // A typed name is kept only if it passes NameOk. Otherwise the previously saved name
            // stays unchanged and no error is shown.
            string typed = Regex.Replace(nameBox.Text.Trim(), @"\s+", " ");
            if (NameOk.IsMatch(typed)) Game.CurrentProfile.Name = typed;
            Game.Save(true);
            overlay = "";
            nameBox.Visible = false;
            Invalidate();
        }

        // ------------------------------------------------------------ souris
        Hit HitAt(PointF p)
        {
            // Scans backwards so the most recently drawn region, such as an overlay control or a
            // tooltip area, wins over those beneath it.
            for (int i = hits.Count - 1; i >= 0; i--)
                if (hits[i].Bounds.Contains(p)) return hits[i];
            return null;
        }

        // Les éléments dessinés tard (overlays) sont rajoutés en fin de liste :
        // ils captent le clic avant ce qui est dessous.
        void AddHit(RectangleF r, string key, Action click) =>
            hits.Add(new Hit { Bounds = r, Key = key, Click = click });

        /// <summary>
        /// A tip region has no Click. It still covers anything added earlier, so HitAt returns it
        /// and OnMouseUp does nothing on it.
        /// </summary>
        void AddTip(RectangleF r, string key, Action<Graphics, PointF> tip) =>
            hits.Add(new Hit { Bounds = r, Key = key, Tip = tip });

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            mouse = e.Location;
            Hit over = HitAt(mouse);
            string k = over == null ? null : over.Key;
            Cursor = over != null && over.Click != null ? Cursors.Hand : Cursors.Default;
            // Succès déjà aperçu : il n'est plus marqué comme nouveau.
            if (k != null && k.StartsWith("ach")) seen.Add(k);
            // Repaints when the hovered key changes. Over a tooltip region it repaints on every
            // move, so the tooltip follows the cursor.
            if (k != hot || (over != null && over.Tip != null)) { hot = k; Invalidate(); }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            // Clears hover and any tooltip once the pointer leaves the control.
            hot = null;
            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Taking focus here lets Escape reach OnKeyDown. It is skipped for the setup sheet so
            // a click on the sheet does not pull focus out of the name box.
            if (overlay != "setup") Focus();  // sinon la TextBox les gère
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Clicks fire on left-button release over the topmost region under the pointer.
            if (e.Button != MouseButtons.Left) return;
            Hit h = HitAt(e.Location);
            if (h != null && h.Click != null)
            {
                string before = overlay;
                UiStyle.Safe(h.Click);
                // The sound depends on what the click did: opening an overlay, closing one,
                // switching tab, or any other click. Option chips are left out here because their
                // Pick actions play their own sound.
                if (before == "" && overlay != "") SoundEffects.Play(SoundEffects.SoundCue.Open);
                else if (before != "" && overlay == "") SoundEffects.Play(SoundEffects.SoundCue.Close);
                else if (h.Key.StartsWith("tab")) SoundEffects.Play(SoundEffects.SoundCue.Tab);
                else if (!h.Key.StartsWith("opt") && h.Key != "sheet") SoundEffects.Play(SoundEffects.SoundCue.Click);
            }
            // Always repaints, since a click may have changed state that the hit key alone does
            // not reveal.
            Invalidate();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            // One wheel notch (Delta 120) scrolls 64 × s pixels, and integer division counts whole
            // notches first. At s = 1.5, one notch down gives Delta −120 and a step of −1 × 96, so
            // the offset grows by 96.
            int step = e.Delta / 120 * (int)(64 * s);
            // An open overlay takes all wheel input. In the wide layout, a pointer left of the
            // column split scrolls the left column.
            if (overlay != "") scrollO = Clamp(scrollO - step, contentO);
            else if (wide && e.X < colL.Right) scrollL = Clamp(scrollL - step, contentL);
            else scrollR = Clamp(scrollR - step, contentR);
            Invalidate();
        }

        /// <summary>
        /// Keeps v between 0 and the overflow. With content 900 and Height 600, the range is 0 to
        /// 300, so −50 becomes 0 and 420 becomes 300. Content no taller than the control always
        /// gives 0.
        /// </summary>
        int Clamp(int v, int content) { return Math.Max(0, Math.Min(Math.Max(0, content - Height), v)); }

        /// <summary>
        /// Marks Escape as an input key, so it reaches OnKeyDown instead of being taken by dialog
        /// key handling.
        /// </summary>
        protected override bool IsInputKey(Keys k) { return k == Keys.Escape || base.IsInputKey(k); }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Escape && overlay != "") { Close(); SoundEffects.Play(SoundEffects.SoundCue.Close); }
        }

        // ------------------------------------------------------------ dessin
        protected override void OnPaint(PaintEventArgs e)
        {
            // A drawing error is logged instead of leaving the paint handler, so the next paint
            // can still try.
            try { Draw(e.Graphics); }
            catch (Exception ex) { Log.Write("paint " + ex); }
        }

        void Draw(Graphics g)
        {
            // Follows theme changes. The property is assigned only when it differs, since setting
            // it invalidates the control again.
            if (BackColor != UiStyle.Bg) BackColor = UiStyle.Bg;
            g.Clear(UiStyle.Bg);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.TextRenderingHint = TextRenderingHint.AntiAlias;
            // Interface à l'échelle du DPI de VEGAS : textes et zones de
            // clic restent proportionnés sur les écrans 4K et HiDPI.
            s = g.DpiX / 96f;
            // Hit regions are rebuilt from scratch, so every region reflects the current layout.
            hits.Clear();

            float pad = 12 * s;
            float gap = 6 * s;
            // The two-column layout needs a width of at least 620 × s and width ≥ 1.15 × height.
            // At s = 1, 800×600 is wide (800 ≥ 690), while 700×650 is not (700 < 747.5).
            wide = Width >= 620 * s && Width >= Height * 1.15f;

            if (wide)
            {
                // Left column content width is the smaller of 420 × s and 44% of what remains
                // after three pads. At s = 1 and Width 800, this gives (800 − 36) × 0.44 = 336.16.
                float W = Math.Min(420 * s, (Width - 3 * pad) * .44f);
                colL = new RectangleF(0, 0, pad + W + gap + pad / 2, Height);
                g.SetClip(colL);
                // Each section draws at cy and returns its bottom edge, so the sections stack and
                // the running total gives the content height.
                float cy = pad - scrollL;
                cy = Header(g, pad, cy, W) + 16 * s;
                cy = Session(g, pad, cy, W) + 16 * s;
                cy = Stats(g, pad, cy, W);
                // Adding scroll back gives the unscrolled content height. Fit also clamps the
                // scroll offset in case a resize left it past the end.
                contentL = Fit(ref scrollL, cy + scrollL + pad);
                ScrollBar(g, colL.Right - gap, scrollL, contentL);

                RectangleF colR = new RectangleF(colL.Right, 0, Width - colL.Right, Height);
                g.SetClip(colR);
                float rx = colR.X + pad / 2, rw = colR.Width - pad / 2 - pad - gap;
                cy = pad - scrollR;
                cy = Tabs(g, rx, cy, rw) + 16 * s;
                cy = TabContent(g, rx, cy, rw);
                contentR = Fit(ref scrollR, cy + scrollR + pad);
                ScrollBar(g, Width - gap, scrollR, contentR);
                g.ResetClip();

                using (Pen sep = new Pen(UiStyle.Border))
                    g.DrawLine(sep, colL.Right, pad, colL.Right, Height - pad);
                // Toasts are laid out across the right column in the wide layout.
                DrawToast(g, rx, rw);
            }
            else
            {
                // An empty colL keeps the wheel from routing anything to the left column in this
                // layout.
                colL = RectangleF.Empty;
                // Reserves room for the scroll bar when the previous paint's content was taller
                // than the control.
                float x = pad, W = Width - 2 * pad - (contentR > Height ? gap : 0);
                float cy = pad - scrollR;
                cy = Header(g, x, cy, W) + 16 * s;
                cy = Session(g, x, cy, W) + 16 * s;
                cy = Stats(g, x, cy, W) + 12 * s;
                cy = Tabs(g, x, cy, W) + 16 * s;
                cy = TabContent(g, x, cy, W);
                contentR = Fit(ref scrollR, cy + scrollR + pad);
                ScrollBar(g, Width - gap, scrollR, contentR);
                DrawToast(g, x, W);
            }

            if (overlay != "")
            {
                // Clearing the hits makes everything under the overlay unresponsive. The
                // full-client scrim closes the overlay on a click outside the sheet, and the
                // sheet's own region, added later, catches clicks inside it.
                hits.Clear();
                using (SolidBrush scrim = new SolidBrush(Color.FromArgb(185, UiStyle.Mix(UiStyle.Bg, Color.Black, .6f))))
                    g.FillRectangle(scrim, ClientRectangle);
                AddHit(ClientRectangle, "scrim", Close);
                if (overlay == "ranks") RanksOverlay(g, pad);
                else if (overlay == "card") CardOverlay(g, pad);
                else if (overlay == "settings") SettingsOverlay(g, pad);
                else SetupOverlay(g, pad);
                // contentO was set by Sheet while the overlay was drawn just above.
                ScrollBar(g, Width - gap, scrollO, contentO);
            }

            // Info-bulle au-dessus de tout.
            if (hot != null)
            {
                // Tooltips go last so they draw over overlays. The lookup runs again because the
                // hits list now holds this paint's regions.
                Hit over = HitAt(mouse);
                if (over != null && over.Tip != null) over.Tip(g, mouse);
            }
        }

        int Fit(ref int scroll, float content)
        {
            // Truncates the height to whole pixels and clamps scroll exactly like Clamp.
            int c = (int)content;
            scroll = Math.Max(0, Math.Min(Math.Max(0, c - Height), scroll));
            return c;
        }

        void ScrollBar(Graphics g, float x, int scroll, int content)
        {
            if (content <= Height) return;
            // Thumb height is proportional to the visible share of the content, with a minimum of
            // 30 × s. For Height 600 and content 1200, the thumb is 300 tall. At scroll 300 of a
            // possible 600, it sits at (600 − 300) × 300 / 600 = 150.
            float h = Math.Max(30 * s, Height * (float)Height / content);
            float y = (Height - h) * scroll / Math.Max(1f, content - Height);
            UiStyle.Box(g, new RectangleF(x + 1 * s, y + 2, 3 * s, h - 4), 1.5f * s, UiStyle.Line, Color.Empty);
        }

        float TabContent(Graphics g, float x, float y, float W)
        {
            // tab 0 shows the leaderboard and tab 1 the achievements. Any other value shows the
            // weekly targets.
            if (tab == 0) return Board(g, x, y, W);
            if (tab == 1) return Achievements(g, x, y, W);
            return WeeklyTab(g, x, y, W);
        }

        // ------------------------------------------------------------ entête
        float Header(Graphics g, float x, float y, float W)
        {
            // Items on the right are laid out from the settings button leftwards, and right
            // shrinks after each one, leaving the rest for the name.
            Profile p = Game.CurrentProfile;
            RectangleF card = new RectangleF(x, y, W, 64 * s);
            UiStyle.Box(g, card, 10 * s, UiStyle.Card, UiStyle.Border);

            // Avatar
            RectangleF avatar = new RectangleF(x + 12 * s, y + 12 * s, 40 * s, 40 * s);
            // A "?" is passed when the profile has no name yet.
            Art.Avatar(g, avatar, p.Hue, p.Name.Length > 0 ? p.Name : "?", Avatars.Mine);

            // Réglages
            RectangleF gear = new RectangleF(x + W - 32 * s, y + (card.Height - 26 * s) / 2, 26 * s, 26 * s);
            if (hot == "gear") UiStyle.Box(g, gear, 6 * s, UiStyle.Hover, Color.Empty);
            UiStyle.Icon(g, '\uE713', 13 * s, hot == "gear" ? UiStyle.Text : UiStyle.Dim, gear);
            AddHit(gear, "gear", () => Open("settings"));

            float right = gear.X - 8 * s;

            // Série
            if (W > 310 * s)
            {
                string flame = Game.CurrentStreak + "D";
                string streakLabel = Localizer.Translate("SÉRIE", "STREAK");
                // Uses the wider of the value and its label, so both right-align on the same edge.
                float fw = Math.Max(UiStyle.MeasureWidth(g, flame, UiStyle.HeadingFont(17 * s, true)), UiStyle.MeasureWidth(g, streakLabel, UiStyle.HeadingFont(10 * s, true)));
                UiStyle.DrawText(g, streakLabel, UiStyle.HeadingFont(10 * s, true), UiStyle.Dim, new RectangleF(right - fw, y + 14 * s, fw, 14 * s), 2);
                UiStyle.DrawText(g, flame, UiStyle.HeadingFont(17 * s, true), UiStyle.Streak, new RectangleF(right - fw - 10 * s, y + 28 * s, fw + 10 * s, 22 * s), 2);
                right -= fw + 18 * s;
            }

            // Total
            string xp = Game.N(p.Xp);
            float tw = UiStyle.MeasureWidth(g, xp, UiStyle.HeadingFont(17 * s, true)) + 4 * s;
            UiStyle.DrawText(g, "XP", UiStyle.HeadingFont(10 * s, true), UiStyle.Dim, new RectangleF(right - tw, y + 14 * s, tw, 14 * s), 2);
            UiStyle.DrawText(g, xp, UiStyle.HeadingFont(17 * s, true), UiStyle.Text, new RectangleF(right - tw - 10 * s, y + 28 * s, tw + 10 * s, 22 * s), 2);
            right -= tw + 12 * s;

            // Nom + sous-titre
            float tx = avatar.Right + 12 * s;
            string name = p.Name.Length > 0 ? p.Name.ToUpperInvariant() : Localizer.Translate("JOUEUR", "PLAYER");
            Font nf = UiStyle.HeadingFont(15 * s, true);
            float seasonW = UiStyle.MeasureWidth(g, "SEASON 1", UiStyle.HeadingFont(10 * s, true));
            // The name width is its measured width, limited to the space left and kept at least 10
            // × s.
            float nw = Math.Max(10 * s, Math.Min(UiStyle.MeasureWidth(g, name, nf) + 2, right - tx));
            UiStyle.DrawText(g, name, nf, UiStyle.Text, new RectangleF(tx, y + 13 * s, nw, 20 * s), 0);
            // The season tag is added only when it fits between the name and the right-hand
            // blocks.
            if (tx + nw + 8 * s + seasonW < right)
                UiStyle.DrawText(g, "SEASON 1", UiStyle.HeadingFont(10 * s, true), UiStyle.Teal, new RectangleF(tx + nw + 8 * s, y + 15 * s, seasonW + 4, 18 * s), 0);

            UiStyle.DrawText(g, Localizer.Format("Niveau {0}", "Level {0}", Levels.Of(p.Xp)), UiStyle.BodyFont(12 * s, false), UiStyle.Dim, new RectangleF(tx, y + 34 * s, Math.Max(10 * s, right - tx), 18 * s), 0);

            // The clickable profile area spans the avatar and the drawn name, and it opens the
            // setup sheet.
            AddHit(new RectangleF(x, y, Math.Max(avatar.Right, tx + nw) - x + 6 * s, card.Height), "profile", () => Open("setup"));
            return card.Bottom;
        }

        float Session(Graphics g, float x, float y, float W)
        {
            Profile p = Game.CurrentProfile;
            // The rank is derived from total XP on each paint.
            Rank rank = Ranks.Of(p.Xp);

            // ---- Emblème
            float emblemSize = Math.Min(104 * s, W * .3f);
            // Padded beyond the emblem so the idle blink redraw also covers its glow and the rank
            // name below it.
            emblemR = new RectangleF(x - 4 * s, y - 4 * s, emblemSize + 8 * s, emblemSize + 26 * s);
            Art.Emblem(g, rank.Index, new RectangleF(x, y, emblemSize, emblemSize), Pulse, false);
            UiStyle.DrawText(g, rank.Name, UiStyle.HeadingFont(12.5f * s, true), rank.Color, new RectangleF(x - 10 * s, y + emblemSize + 2 * s, emblemSize + 20 * s, 18 * s), 1);
            AddHit(new RectangleF(x, y, emblemSize, emblemSize + 20 * s), "emblem", () => Open("ranks"));

            // ---- Ligne 1 : train de session + multiplicateur + état
            float dx = x + emblemSize + 16 * s, dW = W - emblemSize - 16 * s, cy = y + 6 * s;
            dotR = new RectangleF(dx - 2 * s, cy - 2 * s, 14 * s, 18 * s);
            // While active, the dot's alpha pulses between 120 and 255. Otherwise it is drawn in
            // the faint colour.
            Color dot = Tracker.Active ? UiStyle.WithAlpha(UiStyle.Red, (int)(120 + 135 * Pulse)) : UiStyle.Faint;
            using (SolidBrush b = new SolidBrush(dot)) g.FillEllipse(b, dx, cy + 3.5f * s, 8 * s, 8 * s);

            float pillsL = dx + 14 * s;
            UiStyle.DrawText(g, "SESSION", UiStyle.HeadingFont(12.5f * s, true), UiStyle.Text, new RectangleF(pillsL, cy, 80 * s, 15 * s), 0);
            pillsL += UiStyle.MeasureWidth(g, "SESSION", UiStyle.HeadingFont(12.5f * s, true)) + 8 * s;

            // Each Pill returns its right edge, or the unchanged x when it would pass dx + dW. A
            // pill that does not fit is simply skipped.
            pillsL = Pill(g, pillsL, cy - 1 * s, Tracker.Multiplier.ToString("0.0#", CultureInfo.InvariantCulture) + "x XP", UiStyle.Teal, dx + dW) + 6 * s;
            string state = Tracker.State;
            // The chip colour is chosen from the state text: two named states get their own
            // colours, and an active session gets teal.
            Color chip = state == "ON FIRE" ? UiStyle.Streak : state == "IN THE ZONE" ? UiStyle.Purple
                       : (Tracker.InSession && Tracker.Active) ? UiStyle.Teal : UiStyle.Dim;
            float afterState = Pill(g, pillsL, cy - 1 * s, state, chip, dx + dW);
            // The tooltip is added only when the state pill was actually drawn.
            if (afterState > pillsL)
                AddTip(new RectangleF(pillsL, cy - 1 * s, afterState - pillsL, 18 * s), "state", (gg, m) =>
                    Tip(gg, m, "SESSION", Localizer.Format("Le chrono se met en pause après {0} s sans souris ni clavier dans VEGAS (réglable dans ⚙). Une session se termine après 5 min d'absence.",
                                              "The timer pauses after {0} s without mouse or keyboard in VEGAS (change it in ⚙). A session ends after 5 min away.", Game.CurrentProfile.IdleSec), null, UiStyle.Teal));

            // ---- Ligne 2 : durée de session + XP
            cy = y + 26 * s;
            long sec = Tracker.SessionSec;
            // The clock is formatted as hh:mm:ss with hours that do not wrap: 90061 seconds gives
            // 25:01:01.
            string clock = (sec / 3600).ToString("00") + ":" + (sec / 60 % 60).ToString("00") + ":" + (sec % 60).ToString("00");
            string gain = "+" + Game.N(Tracker.SessionXp) + " XP";
            Font xf = UiStyle.HeadingFont(16 * s, true);
            float gw = UiStyle.MeasureWidth(g, gain, xf);
            // Chrono et XP partagent la ligne : on réduit la police du chrono
            // pour que « +XXXX XP » ne soit jamais tronqué.
            float avail = dW - gw - 12 * s;
            // The clock font takes the space left after the XP text, divided by 4.6 and clamped
            // between 12 × s and 30 × s. With s = 1, dW 250 and a gain width of 70, avail is 168
            // and the size reaches the 30 cap.
            float dSize = Math.Max(12 * s, Math.Min(30 * s, avail / 4.6f));
            Mono(g, clock, UiStyle.HeadingFont(dSize, true), Tracker.Active ? UiStyle.Text : UiStyle.Dim, dx, cy, dSize * 1.3f);
            UiStyle.DrawText(g, gain, xf, Tracker.Active ? UiStyle.Green : UiStyle.WithAlpha(UiStyle.Green, 140),
                 new RectangleF(dx + dW - gw - 6 * s, cy, gw + 6 * s, dSize * 1.3f), 2);

            // ---- Ligne 3 : progression du palier
            long into, need;
            cy = y + 70 * s;
            // Returns the level and fills in XP earned into it and XP needed for it, which feed
            // the numbers, the bar and the tooltip.
            int lvl = Levels.Of(p.Xp, out into, out need);
            RectangleF numR = new RectangleF(dx, cy, 30 * s, 30 * s);
            UiStyle.Box(g, numR, 4 * s, UiStyle.Orange, Color.Empty);
            // Three-digit levels switch to a smaller font so they fit the 30 × s square.
            UiStyle.DrawText(g, lvl.ToString(), UiStyle.HeadingFont(lvl > 99 ? 11 * s : 14 * s, true), Color.FromArgb(30, 20, 6), numR, 1);

            float lx = numR.Right + 10 * s;
            UiStyle.DrawText(g, "LEVEL " + lvl, UiStyle.HeadingFont(10.5f * s, true), UiStyle.Dim, new RectangleF(lx, cy, 100 * s, 14 * s), 0);
            // The "into / need" text appears only with more than 150 × s to the right of the
            // label.
            if (dx + dW - lx > 150 * s)
                UiStyle.DrawText(g, Game.N(into) + " / " + Game.N(need) + " XP", UiStyle.HeadingFont(10.5f * s, false), UiStyle.Dim, new RectangleF(lx, cy, dx + dW - lx, 14 * s), 2);
            // Bar clamps the fraction, so into greater than need shows a full bar.
            Bar(g, new RectangleF(lx, cy + 19 * s, Math.Max(10 * s, dx + dW - lx), 6 * s), (float)into / need, UiStyle.Orange);
            AddTip(new RectangleF(dx, cy, dW, 30 * s), "level", (gg, m) =>
                Tip(gg, m, "LEVEL " + lvl, Localizer.Format("{0} XP avant le niveau {1}", "{0} XP to level {1}", Game.N(need - into), lvl + 1),
                           Game.N(into) + " / " + Game.N(need) + " XP", UiStyle.Orange, UiStyle.Dim));
            // The block ends below whichever is lower: the emblem with its name, or the level row.
            float bottom = Math.Max(y + emblemSize + 22 * s, cy + 30 * s);
            // OnTick repaints only this rectangle during a session.
            sessionR = new RectangleF(x - 6 * s, y - 6 * s, W + 12 * s, bottom - y + 12 * s);
            return bottom;
        }

        float Pill(Graphics g, float x, float y, string text, Color c, float maxRight)
        {
            Font f = UiStyle.HeadingFont(10 * s, true);
            // The pill is the text width plus 14 × s of padding. It is dropped entirely rather
            // than clipped when it would pass maxRight.
            float pw = UiStyle.MeasureWidth(g, text, f) + 14 * s;
            if (x + pw > maxRight) return x;
            RectangleF r = new RectangleF(x, y, pw, 18 * s);
            UiStyle.Box(g, r, 3 * s, UiStyle.WithAlpha(c, 22), UiStyle.WithAlpha(c, 150));
            UiStyle.DrawText(g, text, f, c, r, 1);
            return r.Right;
        }

        /// <summary>Chrono en police monospace, les « : » taillés à mi-chasse.</summary>
        void Mono(Graphics g, string text, Font f, Color c, float x, float y, float h)
        {
            // Each character is centred in a cell as wide as "0", and colons get 55% of a cell.
            // Digits therefore keep their positions as the seconds change.
            float cell = UiStyle.MeasureWidth(g, "0", f), sep = cell * .55f;
            foreach (char c0 in text)
            {
                float w0 = c0 == ':' ? sep : cell;
                UiStyle.DrawText(g, c0.ToString(), f, c, new RectangleF(x, y, w0, h), 1);
                x += w0;
            }
        }

        void Bar(Graphics g, RectangleF r, float frac, Color c)
        {
            // Draws the track first, then the fill over it.
            UiStyle.Box(g, r, r.Height / 2, UiStyle.Mix(UiStyle.Card2, UiStyle.Text, .04f), Color.Empty);
            frac = Math.Max(0, Math.Min(1, frac));
            // The fill is at least as wide as it is tall, so a small fraction still shows a
            // rounded cap. With frac 0.02 on a 200 × 6 bar, 4 px becomes 6.
            if (frac > 0) UiStyle.Box(g, new RectangleF(r.X, r.Y, Math.Max(r.Height, r.Width * frac), r.Height), r.Height / 2, c, Color.Empty);
        }

        // ------------------------------------------------------------ stats
        float Stats(Graphics g, float x, float y, float W)
        {
            // Two equal cards side by side, separated by a 10 × s gap.
            float gap = 10 * s, w = (W - gap) / 2, h = 68 * s;
            Profile p = Game.CurrentProfile;
            // The stored day counter belongs to another day unless Day is today, so it shows 0
            // until the tracker writes today's value.
            long day = p.Day == Game.Today ? p.DaySec : 0;
            StatCard(g, new RectangleF(x, y, w, h), Localizer.Translate("AUJOURD'HUI", "TODAY"), Game.Dur(day));
            StatCard(g, new RectangleF(x + w + gap, y, w, h), Localizer.Translate("SESSIONS", "SESSIONS"), Game.N(p.Sessions));
            // Only the left (time) card has a tooltip, showing total and longest session.
            AddTip(new RectangleF(x, y, w, h), "time", (gg, m) => Tip(gg, m, Localizer.Translate("TEMPS", "TIME"),
                Localizer.Format("Total : {0}", "Total: {0}", Game.Dur(p.ActiveSec)),
                Localizer.Format("Plus longue session : {0}", "Longest session: {0}", Game.Dur(p.LongestSession)), UiStyle.Teal, UiStyle.Dim));
            return y + h;
        }

        void StatCard(Graphics g, RectangleF r, string label, string value)
        {
            UiStyle.Box(g, r, 10 * s, UiStyle.Card, UiStyle.Border);
            UiStyle.DrawText(g, label, UiStyle.HeadingFont(10.5f * s, true), UiStyle.Dim, new RectangleF(r.X, r.Y + 12 * s, r.Width, 14 * s), 1);
            UiStyle.DrawText(g, value, UiStyle.HeadingFont(20 * s, true), UiStyle.Text, new RectangleF(r.X, r.Y + 30 * s, r.Width, 28 * s), 1);
        }

        // ------------------------------------------------------------ onglets
        float Tabs(Graphics g, float x, float y, float W)
        {
            RectangleF bar = new RectangleF(x, y, W, 46 * s);
            UiStyle.Box(g, bar, 10 * s, UiStyle.Card, UiStyle.Border);
            string[] names = { Localizer.Translate("Classement", "Leaderboard"),
                               Localizer.Translate("Succès", "Achievements"),
                               Localizer.Translate("Hebdo", "Weekly") };
            // Three equal slots inside 5 × s insets on both sides.
            float w = (W - 10 * s) / 3;

            // Si un onglet tiendrait plus large que sa place, ses pictos
            // disparaissent pour tous à la fois (jamais l'un sans l'autre).
            Font bf = UiStyle.BodyFont(12.5f * s, true);
            bool icons = true;
            // Needs the label plus 30 × s for the icon and its spacing. One tab failing this turns
            // icons off for all three.
            foreach (string name in names) if (UiStyle.MeasureWidth(g, name, bf) + 30 * s > w) icons = false;

            for (int i = 0; i < 3; i++)
            {
                RectangleF r = new RectangleF(x + 5 * s + i * w, y + 5 * s, w, bar.Height - 10 * s);
                bool on = tab == i;
                bool h = hot == "tab" + i;
                if (on) UiStyle.Box(g, r, 8 * s, UiStyle.Card2, UiStyle.Line);
                else if (h) UiStyle.Box(g, r, 8 * s, UiStyle.Hover, Color.Empty);
                Color fg = on ? UiStyle.Text : h ? UiStyle.Mix(UiStyle.Dim, UiStyle.Text, .5f) : UiStyle.Dim;
                float label = UiStyle.MeasureWidth(g, names[i], bf) + (icons ? 20 * s : 0);
                float lx = r.X + Math.Max(4 * s, (r.Width - label) / 2);
                if (icons)
                {
                    RectangleF glyph = new RectangleF(lx, r.Y + (r.Height - 14 * s) / 2, 14 * s, 14 * s);
                    if (i == 0) UiStyle.Icon(g, '\uE774', 13 * s, fg, glyph);
                    else if (i == 1) Art.Medal(g, glyph, fg);
                    else Art.Swords(g, glyph, fg);
                    lx += 20 * s;
                }
                UiStyle.DrawText(g, names[i], bf, fg, new RectangleF(lx, r.Y, r.Right - lx - 2 * s, r.Height), 0);
                int ii = i;
                // Switching to the leaderboard also refreshes it, but only when no request is
                // running and the last success is more than 60 seconds old.
                AddHit(r, "tab" + i, () => { tab = ii; if (ii == 0 && !Online.Busy)
                    if ((DateTime.Now - Online.LastOk).TotalSeconds > 60) Online.Refresh(Online.CanSync); });
            }
            return bar.Bottom;
        }

        float Board(Graphics g, float x, float y, float W)
        {
            UiStyle.DrawText(g, Localizer.Translate("CLASSEMENT MONDIAL", "GLOBAL RANKINGS"), UiStyle.HeadingFont(11 * s, true), UiStyle.Dim,
                 new RectangleF(x + 2 * s, y, W - 30 * s, 16 * s), 0);
            RectangleF refr = new RectangleF(x + W - 22 * s, y - 3 * s, 22 * s, 22 * s);
            UiStyle.Icon(g, '\uE72C', 12 * s, Online.Busy ? UiStyle.Faint : hot == "refresh" ? UiStyle.Text : UiStyle.Dim, refr);
            // Manual refresh, passing whether syncing is currently possible.
            AddHit(refr, "refresh", () => Online.Refresh(Online.CanSync));
            y += 28 * s;

            // Without syncing, a call-to-action card appears above the board. It has a title, the
            // wrapped message and a button that opens setup.
            if (!Online.CanSync)
            {
                Font f = UiStyle.BodyFont(11.5f * s, false);
                string msg = Localizer.Translate("Choisis un pseudo pour te mesurer aux autres monteurs VEGAS.",
                                 "Pick a name and compete with other VEGAS editors.");
                float th = UiStyle.WrapH(g, msg, f, W - 28 * s);
                // The height adds top padding, title line, wrapped text, spacing, the 26 × s
                // button and bottom padding.
                RectangleF cta = new RectangleF(x, y, W, 12 * s + 22 * s + th + 10 * s + 26 * s + 14 * s);
                UiStyle.Box(g, cta, 10 * s, UiStyle.Mix(UiStyle.Card, UiStyle.Gold, .06f), UiStyle.WithAlpha(UiStyle.Gold, 110));
                UiStyle.DrawText(g, Localizer.Translate("Rejoins le classement mondial", "Join the global leaderboard"),
                     UiStyle.HeadingFont(14 * s, true), UiStyle.Text, new RectangleF(cta.X + 14 * s, cta.Y + 12 * s, W - 28 * s, 20 * s), 0);
                UiStyle.Wrap(g, msg, f, UiStyle.Dim, new RectangleF(cta.X + 14 * s, cta.Y + 34 * s, W - 28 * s, th + 2));
                RectangleF bt = Button(g, cta.X + 14 * s, cta.Y + 44 * s + th,
                                       Localizer.Translate("Choisir un pseudo", "Choose a name"), true, "join");
                AddHit(bt, "join", () => Open("setup"));
                y = cta.Bottom + 12 * s;
            }

            // Until the board has loaded, only a loading or failure message shows. A failure adds
            // a Retry button.
            if (!Online.Loaded)
            {
                string msg = Online.Failed
                    ? Localizer.Translate("Classement indisponible pour le moment. Vérifie ta connexion.",
                          "Leaderboard unavailable right now. Check your connection.")
                    : Localizer.Translate("Chargement…", "Loading…");
                Font f = UiStyle.BodyFont(12 * s, false);
                float th = UiStyle.WrapH(g, msg, f, W);
                UiStyle.Wrap(g, msg, f, UiStyle.Dim, new RectangleF(x + 2 * s, y, W, th + 2));
                y += th + 10 * s;
                if (Online.Failed)
                {
                    RectangleF r = Button(g, x, y, Localizer.Translate("Réessayer", "Retry"), false, "retry");
                    AddHit(r, "retry", () => Online.Refresh(Online.CanSync));
                    y = r.Bottom;
                }
                return y;
            }

            if (Online.Board.Count == 0)
            {
                UiStyle.DrawText(g, Localizer.Translate("Personne pour l'instant : sois le premier !", "No players yet: be the first!"),
                     UiStyle.BodyFont(12 * s, false), UiStyle.Dim, new RectangleF(x + 2 * s, y, W, 18 * s), 0);
                return y + 24 * s;
            }

            bool you = false;
            // Rows more than 60 × s below the control are not drawn, but y still advances by one
            // row plus its gap (52 × s) so the content height and scroll range stay correct. The
            // check for the player's own row still runs for them.
            foreach (Online.Row r in Online.Board)
            {
                // Hors de vue (bas pas encore défilé) : on saute le dessin.
                if (y > Height + 60 * s) { y += 52 * s; you |= r.You; continue; }
                y = Row(g, r, x, y, W) + 6 * s;
                you |= r.You;
            }

            // The player's own row is appended after a dotted separator when it was not among the
            // listed rows.
            if (!you && Online.Me != null && Online.CanSync)
            {
                UiStyle.DrawText(g, "· · ·", UiStyle.HeadingFont(12 * s, true), UiStyle.Faint, new RectangleF(x, y - 2 * s, W, 16 * s), 1);
                y = Row(g, Online.Me, x, y + 16 * s, W) + 6 * s;
            }
            return y;
        }

        float Row(Graphics g, Online.Row r, float x, float y, float W)
        {
            RectangleF row = new RectangleF(x, y, W, 46 * s);
            // Hover key built from rank and name, so each row has its own highlight.
            string key = "row" + r.Rank + r.Name;
            bool over = hot == key;
            if (r.You)
                UiStyle.Box(g, row, 9 * s, UiStyle.Mix(UiStyle.Card, UiStyle.Gold, .16f), UiStyle.WithAlpha(UiStyle.Gold, over ? 255 : 200));
            else UiStyle.Box(g, row, 9 * s, over ? UiStyle.Card2 : UiStyle.Card, over ? UiStyle.Line : UiStyle.Border);

            // Rang
            RectangleF rankR = new RectangleF(x + 12 * s, y + 14 * s, 18 * s, 18 * s);
            // Ranks 1 to 3 get a trophy or medal. Other ranks show the number, with a smaller font
            // above 99 and "1k+" from 1000.
            if (r.Rank == 1) Art.Trophy(g, rankR, UiStyle.Gold);
            else if (r.Rank == 2) Art.Medal(g, rankR, Color.FromArgb(196, 202, 212));
            else if (r.Rank == 3) Art.Medal(g, rankR, Color.FromArgb(214, 130, 70));
            else UiStyle.DrawText(g, r.Rank >= 1000 ? "1k+" : r.Rank.ToString(), UiStyle.HeadingFont((r.Rank > 99 ? 10 : 13) * s, true), UiStyle.Dim,
                      new RectangleF(x + 4 * s, y, 34 * s, row.Height), 1);

            // Avatar
            Art.Avatar(g, new RectangleF(x + 44 * s, y + 9 * s, 28 * s, 28 * s), r.Hue, r.Name, Photo(r));

            Font pf = UiStyle.HeadingFont(13.5f * s, true);
            // Pour soi-même, les XP gagnés après le dernier envoi comptent déjà :
            // c'est lui qui prime (on voit sa progression sans attendre le sync).
            string xp = Game.N(r.You ? Math.Max(r.Xp, Game.CurrentProfile.Xp) : r.Xp);
            float xw = UiStyle.MeasureWidth(g, xp, pf) + 4 * s;
            UiStyle.DrawText(g, xp, pf, r.You ? UiStyle.Gold : UiStyle.Text, new RectangleF(x + W - xw - 14 * s, y, xw + 2 * s, row.Height), 2);

            // The name gets the space between the avatar and the XP text.
            float nx = x + 82 * s, right = x + W - xw - 22 * s;
            Font nf = UiStyle.BodyFont(13.5f * s, true);
            float nw = Math.Max(0, Math.Min(right - nx, UiStyle.MeasureWidth(g, r.Name, nf) + 2));
            UiStyle.DrawText(g, r.Name, nf, r.You ? UiStyle.Gold : UiStyle.Text, new RectangleF(nx, y, nw, row.Height), 0);
            string you = Localizer.Translate("(toi)", "(you)");
            // "(you)" is added only when it fits after the name.
            if (r.You && nw + UiStyle.MeasureWidth(g, you, UiStyle.BodyFont(11 * s, false)) + 8 * s < right - nx)
                UiStyle.DrawText(g, you, UiStyle.BodyFont(11 * s, false), UiStyle.WithAlpha(UiStyle.Gold, 170), new RectangleF(nx + nw + 4 * s, y + 1 * s, 60 * s, row.Height), 0);

            Online.Row rr = r;
            // Clicking a row stores it and opens the player card.
            AddHit(row, key, () => { card = rr; Open("card"); });
            return row.Bottom;
        }

        /// <summary>
        /// Buttons calls this alone to measure widths without drawing.
        /// </summary>
        float ButtonW(Graphics g, string text) { return UiStyle.MeasureWidth(g, text, UiStyle.BodyFont(12 * s, true)) + 26 * s; }

        RectangleF Button(Graphics g, float x, float y, string text, bool primary, string key)
        {
            Font f = UiStyle.BodyFont(12 * s, true);
            RectangleF r = new RectangleF(x, y, ButtonW(g, text), 26 * s);
            // A primary button is filled gold and brightens on hover. A secondary one is outlined.
            bool h = hot == key;
            if (primary) UiStyle.Box(g, r, 6 * s, h ? UiStyle.Mix(UiStyle.Gold, Color.White, .15f) : UiStyle.Gold, Color.Empty);
            else UiStyle.Box(g, r, 6 * s, h ? UiStyle.Card2 : UiStyle.Card, UiStyle.Line);
            UiStyle.DrawText(g, text, f, primary ? Color.FromArgb(28, 20, 4) : UiStyle.Text, r, 1);
            return r;
        }

        // ------------------------------------------------------------ succès
        bool Fresh(Ach a, int i)
        {
            // An achievement is fresh if it was unlocked less than 86400 seconds (one day) ago and
            // has not been hovered. For example, one unlocked an hour ago stays fresh until the
            // pointer passes over its cell.
            long at;
            return Game.CurrentProfile.Unlocked.TryGetValue(a.Id, out at)
                && Game.Unix() - at < 86400 && !seen.Contains("ach" + i);
        }

        bool HasFresh()
        {
            Ach[] all = Game.Achievements;
            // Stops at the first fresh achievement. Animate only needs to know whether one exists.
            for (int i = 0; i < all.Length; i++) if (Fresh(all[i], i)) return true;
            return false;
        }

        float Achievements(Graphics g, float x, float y, float W)
        {
            Ach[] all = Game.Achievements;
            float pad = 14 * s, gap = 10 * s;
            // Fits as many 64 × s cells as the width allows, clamped to 4 to 8 columns, and then
            // stretches them to fill. At s = 1 and W 400, (400 − 28 + 10) / 74 gives 5 columns of
            // (400 − 28 − 40) / 5 = 66.4 px.
            int cols = Math.Max(4, Math.Min(8, (int)((W - 2 * pad + gap) / (64 * s + gap))));
            float size = (W - 2 * pad - gap * (cols - 1)) / cols;
            // Ceiling division: 22 entries in 5 columns give 5 rows. The panel height covers every
            // row even when drawing stops early.
            int rows = (all.Length + cols - 1) / cols;
            RectangleF panel = new RectangleF(x, y,
                W, pad + 30 * s + rows * size + (rows - 1) * gap + pad);
            UiStyle.Box(g, panel, 10 * s, UiStyle.Card, UiStyle.Border);
            Art.Medal(g, new RectangleF(x + pad, y + pad + 1 * s, 14 * s, 14 * s), UiStyle.Dim);
            UiStyle.DrawText(g, Localizer.Translate("Succès", "Achievements"), UiStyle.BodyFont(14 * s, true), UiStyle.Text,
                 new RectangleF(x + pad + 20 * s, y + pad - 2 * s, W - 2 * pad - 70 * s, 20 * s), 0);
            UiStyle.DrawText(g, Game.CurrentProfile.Unlocked.Count + " / " + all.Length, UiStyle.HeadingFont(11.5f * s, true), UiStyle.Dim,
                 new RectangleF(x, y + pad - 2 * s, W - pad, 20 * s), 2);

            float gy = y + pad + 30 * s;
            for (int i = 0; i < all.Length; i++)
            {
                // Cells starting more than a cell below the control's bottom are not drawn.
                if (gy + (i / cols) * (size + gap) > Height + size) break;
                RectangleF box = new RectangleF(x + pad + (i % cols) * (size + gap), gy + (i / cols) * (size + gap), size, size);
                Ach a = all[i];
                long at;
                bool done = Game.CurrentProfile.Unlocked.TryGetValue(a.Id, out at);
                bool h = hot == "ach" + i;
                if (done)
                {
                    // Frais obtenu : lueur pulsée.
                    if (Fresh(a, i))
                    {
                        float p = Pulse;
                        // Three rings around a fresh cell, brighter toward the inside, with alpha
                        // scaled by Pulse.
                        for (int r = 3; r >= 1; r--)
                            using (GraphicsPath gp = UiStyle.Round(RectangleF.Inflate(box, r * 2.5f * s, r * 2.5f * s), (8 + r * 2.5f) * s))
                            using (Pen glow = new Pen(UiStyle.WithAlpha(UiStyle.Glyph, (int)((20 + (3 - r) * 26) * (.4f + .6f * p))), 2.5f * s))
                                g.DrawPath(glow, gp);
                    }
                    // Médaille plate : fond dégradé, icône par-dessus.
                    using (GraphicsPath gp = UiStyle.Round(box, 8 * s))
                    using (LinearGradientBrush lb = new LinearGradientBrush(
                           new RectangleF(box.X - 1, box.Y - 1, box.Width + 2, box.Height + 2), UiStyle.Deep, UiStyle.Deep2, 45))
                    using (Pen edge = new Pen(h ? UiStyle.Glyph : UiStyle.Mix(UiStyle.Deep, UiStyle.Glyph, .35f)))
                    { g.FillPath(lb, gp); g.DrawPath(edge, gp); }
                    UiStyle.Icon(g, a.Glyph, size * .3f, UiStyle.Glyph, box);
                    if (Fresh(a, i)) using (SolidBrush dot = new SolidBrush(UiStyle.Gold))
                        g.FillEllipse(dot, box.Right - 10 * s, box.Y + 4 * s, 6 * s, 6 * s);
                }
                else
                {
                    UiStyle.Box(g, box, 8 * s, h ? UiStyle.Hover : UiStyle.Sunken, h ? UiStyle.Line : UiStyle.Border);
                    UiStyle.Icon(g, a.Glyph, size * .26f, UiStyle.Faint, box);
                }
                long atv = at;
                AddTip(box, "ach" + i, (gg, m) =>
                {
                    string status;
                    Color sc;
                    if (done)
                    {
                        // Converts the stored Unix seconds into a local short date in the current
                        // culture.
                        string d = new DateTime(1970, 1, 1).AddSeconds(atv).ToLocalTime().ToString("d", CultureInfo.CurrentCulture);
                        status = "✓ " + Localizer.Format("Débloqué le {0}", "Unlocked {0}", d);
                        sc = UiStyle.Green;
                    }
                    else
                    {
                        double cur = 0;
                        // If the progress function throws, the tooltip shows 0 instead of failing.
                        try { cur = a.Value(Game.CurrentProfile); } catch { }
                        // Progress is capped at the goal in the display.
                        status = Localizer.Translate("Progression", "Progress") + " " + Game.N(Math.Min(cur, a.Goal)) + " / " + Game.N(a.Goal) + "  ·  +" + a.Reward + " XP";
                        sc = UiStyle.Dim;
                    }
                    Tip(gg, m, a.Name, a.Desc, status, UiStyle.Glyph, sc);
                });
            }
            return panel.Bottom;
        }

        // ------------------------------------------------------------ hebdo
        float WeeklyTab(Graphics g, float x, float y, float W)
        {
            Weekly[] week = Game.ThisWeek;
            int cleared = 0, got = 0, tot = 0;
            // Totals: how many targets are cleared, the XP already earned from them, and the XP
            // available this week.
            foreach (Weekly w in week)
            {
                tot += w.Reward;
                if (Game.CurrentProfile.WeekCleared.Contains(w.Id)) { cleared++; got += w.Reward; }
            }

            // Le picker s'ouvre sur le premier défi non validé.
            if (weekIdx < 0 || weekIdx >= week.Length)
            {
                // Starts at 0 when every target is cleared.
                weekIdx = 0;
                for (int i = 0; i < week.Length; i++)
                    if (!Game.CurrentProfile.WeekCleared.Contains(week[i].Id)) { weekIdx = i; break; }
            }
            TimeSpan left = Game.WeekLeft;

            // Remaining time as whole days and hours only. 2 days 5 hours 40 minutes shows "2d
            // 5h".
            string refresh = left.Days + "d " + left.Hours + "h";
            Font rf = UiStyle.HeadingFont(12 * s, true);
            float rw = UiStyle.MeasureWidth(g, refresh, rf) + 34 * s;
            RectangleF chip = new RectangleF(x + W - rw, y + 4 * s, rw, 26 * s);
            UiStyle.Box(g, chip, 6 * s, UiStyle.Card, UiStyle.Border);
            UiStyle.Icon(g, '\uE916', 12 * s, UiStyle.Red, new RectangleF(chip.X + 6 * s, chip.Y, 16 * s, chip.Height));
            UiStyle.DrawText(g, refresh, rf, UiStyle.Text, new RectangleF(chip.X + 24 * s, chip.Y, rw - 28 * s, chip.Height), 0);
            AddTip(chip, "left", (gg, m) => Tip(gg, m, Localizer.Translate("NOUVEAUX OBJECTIFS", "NEW TARGETS"),
                                                Localizer.Translate("Réinitialisation lundi 00:00 UTC", "Reset on Monday 00:00 UTC"), null, UiStyle.Red));

            RectangleF av = new RectangleF(x, y, 34 * s, 34 * s);
            UiStyle.Box(g, av, 6 * s, UiStyle.Red, Color.Empty);
            UiStyle.DrawText(g, "W", UiStyle.HeadingFont(18 * s, true), Color.White, av, 1);
            float tx = av.Right + 12 * s;
            float tw = chip.X - 8 * s - tx;
            UiStyle.DrawText(g, Localizer.Translate("OBJECTIFS DE LA SEMAINE", "WEEKLY TARGETS"), UiStyle.HeadingFont(14 * s, true), UiStyle.Text,
                 new RectangleF(tx, y, tw, 18 * s), 0);
            UiStyle.DrawText(g, Localizer.Format("{0}/{1} validés", "{0}/{1} cleared", cleared, week.Length),
                 UiStyle.BodyFont(11.5f * s, false), UiStyle.Dim, new RectangleF(tx, y + 18 * s, tw, 16 * s), 0);

            y += 50 * s;

            // Sélecteur à points
            float px = 18 * s;
            // Centres the dots: the first sits (count − 1) × 18 × s / 2 left of the centre, so 5
            // dots at s = 1 start 36 px left.
            float sx = x + W / 2 - (week.Length - 1) * px / 2;
            for (int i = 0; i < week.Length; i++)
            {
                PointF dot = new PointF(sx + i * px, y + 6 * s);
                bool done = Game.CurrentProfile.WeekCleared.Contains(week[i].Id);
                // The selected dot is an outline and the others are filled. Cleared targets are
                // red.
                if (i == weekIdx)
                { using (Pen p = new Pen(done ? UiStyle.Red : UiStyle.Dim, 1.6f * s)) g.DrawEllipse(p, dot.X - 6 * s, dot.Y - 6 * s, 12 * s, 12 * s); }
                else using (SolidBrush b = new SolidBrush(done ? UiStyle.Red : UiStyle.Faint)) g.FillEllipse(b, dot.X - 3.5f * s, dot.Y - 3.5f * s, 7 * s, 7 * s);
                int ii = i;
                // Dot hit areas are 16 × s squares, wider than the dot itself.
                AddHit(new RectangleF(dot.X - 8 * s, dot.Y - 8 * s, 16 * s, 16 * s), "dot" + i, () => { weekIdx = ii; });
            }
            y += 22 * s;

            // ---- Défi affiché
            Weekly w0 = week[weekIdx];
            bool isCleared = Game.CurrentProfile.WeekCleared.Contains(w0.Id);
            Color tc = isCleared ? UiStyle.Green : UiStyle.Red;

            float pad = 24 * s;
            RectangleF taskCard = new RectangleF(x + pad + 4 * s, y, W - 2 * (pad + 4 * s), 0);
            float col = taskCard.Width - 36 * s;

            Font f20 = UiStyle.HeadingFont(20 * s, true), f12 = UiStyle.BodyFont(12.5f * s, false);
            string title = w0.Name.ToUpper(CultureInfo.CurrentCulture);
            float tH = UiStyle.WrapH(g, title, f20, col);
            float dH = UiStyle.WrapH(g, w0.Desc, f12, col);
            // The card height is summed from its parts before drawing, because the glow and
            // background must be painted before the text.
            taskCard.Height = 18 * s + 24 * s
                         + tH + 6 * s + dH + 22 * s + 22 * s + 22 * s + 14 * s + 18 * s + 18 * s;
            for (int r = 4; r >= 1; r--)
                using (GraphicsPath gp = UiStyle.Round(RectangleF.Inflate(taskCard, r * 2 * s, r * 2 * s), (10 + r * 2) * s))
                using (Pen glow = new Pen(UiStyle.WithAlpha(tc, 14 + (4 - r) * 12), 2 * s))
                    g.DrawPath(glow, gp);
            using (GraphicsPath gp = UiStyle.Round(taskCard, 10 * s))
            {
                using (SolidBrush b = new SolidBrush(UiStyle.Sunken)) g.FillPath(b, gp);
                // Adds a tinted glow centred near the top edge, 15% in from the left, fading to
                // transparent toward the rest of the outline.
                using (PathGradientBrush glow = new PathGradientBrush(gp))
                {
                    glow.CenterPoint = new PointF(taskCard.X + taskCard.Width * .15f, taskCard.Y);
                    glow.CenterColor = UiStyle.WithAlpha(tc, 36); glow.SurroundColors = new[] { UiStyle.WithAlpha(tc, 0) };
                    g.FillPath(glow, gp);
                }
                using (Pen line = new Pen(tc, 1.4f * s)) g.DrawPath(line, gp);
            }

            float gx = taskCard.X + 18 * s, gy = taskCard.Y + 18 * s;
            int diff = w0.Diff;
            // Four difficulty dots, where the first Diff dots take the target's colour.
            for (int i = 0; i < 4; i++)
                using (SolidBrush b = new SolidBrush(i < diff ? tc : UiStyle.Line))
                    g.FillEllipse(b, gx + i * 10 * s, gy, 6 * s, 6 * s);

            string badge = isCleared ? Localizer.Translate("VALIDÉ", "CLEARED") : Localizer.Translate("ACTIF", "ACTIVE");
            Font bf = UiStyle.HeadingFont(10.5f * s, true);
            float bw = UiStyle.MeasureWidth(g, badge, bf) + 30 * s;
            RectangleF badgeBox = new RectangleF(taskCard.Right - 18 * s - bw, gy - 4 * s, bw, 22 * s);
            UiStyle.Box(g, badgeBox, 4 * s, Color.Empty, UiStyle.WithAlpha(tc, 200));
            UiStyle.Icon(g, isCleared ? '\uE73E' : '\uE7AD', 10 * s, tc, new RectangleF(badgeBox.X + 5 * s, badgeBox.Y, 16 * s, badgeBox.Height));
            UiStyle.DrawText(g, badge, bf, tc, new RectangleF(badgeBox.X + 22 * s, badgeBox.Y, bw - 24 * s, badgeBox.Height), 0);

            gy += 24 * s;
            UiStyle.Wrap(g, title, f20, UiStyle.Text, new RectangleF(gx, gy, col, tH + 2f));
            gy += tH + 6 * s;
            UiStyle.Wrap(g, w0.Desc, f12, UiStyle.Mix(UiStyle.Dim, UiStyle.Text, .5f), new RectangleF(gx, gy, col, dH + 4 * s));
            gy += dH + 22 * s;

            // Progression
            double cur = Game.Progress(w0);
            UiStyle.DrawText(g, Localizer.Translate("PROGRESSION", "PROGRESS"), UiStyle.HeadingFont(10.5f * s, true), UiStyle.Dim, new RectangleF(gx, gy, col, 14 * s), 0);
            UiStyle.DrawText(g, Game.N(cur) + "/" + Game.N(w0.Goal), UiStyle.HeadingFont(12 * s, true), UiStyle.Text, new RectangleF(gx, gy, col, 14 * s), 2);
            gy += 22 * s;
            // One segment per unit when the goal is 24 or less, otherwise 24 segments. With goal
            // 10 and progress 3.5, segments 0 to 2 are fully lit, segment 3 is half-lit because 3
            // < 3.5, and the rest stay dark. The 1e-9 lets a value like 2.9999999 still light
            // segment 2 fully.
            int bars = w0.Goal <= 24 ? (int)w0.Goal : 24;
            float segGap = 3 * s, segW = (col - (bars - 1) * segGap) / bars;
            double full = cur / w0.Goal * bars;
            for (int i = 0; i < bars; i++)
            {
                RectangleF seg = new RectangleF(gx + i * (segW + segGap), gy, segW, 8 * s);
                Color lit = i + 1 <= full + 1e-9 ? tc : i < full ? UiStyle.WithAlpha(tc, 120) : UiStyle.Line;
                UiStyle.Box(g, seg, 2 * s, lit, Color.Empty);
            }
            gy += 22 * s;
            using (Pen sep = new Pen(UiStyle.Border)) g.DrawLine(sep, gx, gy, gx + col, gy);
            gy += 14 * s;

            UiStyle.DrawText(g, Localizer.Translate("RÉCOMPENSE", "REWARD"), UiStyle.HeadingFont(10.5f * s, true), UiStyle.Dim, new RectangleF(gx, gy, col, 18 * s), 0);
            string rt = "+" + Game.N(w0.Reward) + " XP";
            Font xf = UiStyle.HeadingFont(14 * s, true);
            float rewardW = UiStyle.MeasureWidth(g, rt, xf);
            UiStyle.DrawText(g, rt, xf, tc, new RectangleF(gx, gy, col, 18 * s), 2);
            // The reward icon sits just left of the right-aligned reward text.
            UiStyle.Icon(g, '\uE945', 12 * s, tc, new RectangleF(gx + col - rewardW - 20 * s, gy, 16 * s, 18 * s));

            // Flèches de part et d'autre
            float ay = taskCard.Y + taskCard.Height / 2 - 12 * s;
            RectangleF prev = new RectangleF(x, ay, pad, 24 * s);
            RectangleF next = new RectangleF(x + W - pad, ay, pad, 24 * s);
            UiStyle.Icon(g, '\uE76B', 12 * s, hot == "prev" ? UiStyle.Text : UiStyle.Dim, prev);
            UiStyle.Icon(g, '\uE76C', 12 * s, hot == "next" ? UiStyle.Text : UiStyle.Dim, next);
            // Wraps around: with 5 targets, prev from 0 gives (0 + 4) % 5 = 4 and next from 4
            // gives 0.
            AddHit(prev, "prev", () => weekIdx = (weekIdx + week.Length - 1) % week.Length);
            AddHit(next, "next", () => weekIdx = (weekIdx + 1) % week.Length);

            y = taskCard.Bottom + 18 * s;
            using (SolidBrush dot = new SolidBrush(UiStyle.WithAlpha(UiStyle.Red, (int)(140 + 115 * Pulse)))) g.FillEllipse(dot, x + 2 * s, y + 4 * s, 7 * s, 7 * s);
            string earned = " / " + Game.N(tot) + " XP";
            Font ef = UiStyle.BodyFont(11.5f * s, false), sf = UiStyle.BodyFont(11.5f * s, true);
            float ew = UiStyle.MeasureWidth(g, earned, ef), gotW = UiStyle.MeasureWidth(g, Game.N(got), sf);
            float totalW = UiStyle.MeasureWidth(g, "Total: ", ef);
            float need = ew + gotW + totalW;
            // The footer moves the totals to a second line when the label and the totals together
            // are wider than W.
            bool two = UiStyle.MeasureWidth(g, Localizer.Translate("Progression détectée automatiquement", "Auto-detecting progress"), ef) + 20 * s + need > W;
            UiStyle.DrawText(g, Localizer.Translate("Progression détectée automatiquement", "Auto-detecting progress"), ef, UiStyle.Dim,
                 new RectangleF(x + 14 * s, y, W - 14 * s - (two ? 0 : need + 8 * s), 15 * s), 0);
            float fy = two ? y + 20 * s : y;
            UiStyle.DrawText(g, earned, ef, UiStyle.Dim, new RectangleF(x + W - ew, fy, ew + 2, 15 * s), 0);
            UiStyle.DrawText(g, Game.N(got), sf, UiStyle.Red, new RectangleF(x + W - ew - gotW, fy, gotW + 1, 15 * s), 0);
            UiStyle.DrawText(g, "Total: ", ef, UiStyle.Dim, new RectangleF(x + W - need, fy, totalW + 1, 15 * s), 0);
            return fy + 18 * s;
        }

        // ------------------------------------------------------------ infobulles
        void Tip(Graphics g, PointF m, string title, string text, string status, Color tc)
        {
            // Uses the default green for the status line.
            Tip(g, m, title, text, status, tc, UiStyle.Green);
        }

        void Tip(Graphics g, PointF m, string title, string text, string status, Color tc, Color sc)
        {
            Font tf = UiStyle.BodyFont(12.5f * s, true), bf = UiStyle.BodyFont(11.5f * s, false), sf = UiStyle.BodyFont(11f * s, true);
            // Tooltips are at most 240 × s wide and 16 × s narrower than the control. The height
            // adds up whichever of title, text and status are present.
            float pw = Math.Min(240 * s, Width - 16 * s), pad = 10 * s, innW = pw - 2 * pad;
            float th = UiStyle.WrapH(g, title, tf, innW);
            float bh = string.IsNullOrEmpty(text) ? 0 : UiStyle.WrapH(g, text, bf, innW);
            float sh = string.IsNullOrEmpty(status) ? 0 : UiStyle.WrapH(g, status, sf, innW);
            float ph = pad + th + (bh > 0 ? 2 * s + bh : 0) + (sh > 0 ? 6 * s + sh : 0) + pad;

            float px = m.X + 14 * s, py = m.Y + 16 * s;
            // Flips to the left or above the cursor when it would overflow, but never closer than
            // 6 × s to the edge. At s = 1 with Width 500, m.X 400 and pw 240, px would be 414 and
            // overflows, so it becomes 150.
            if (px + pw > Width - 6 * s) px = Math.Max(6 * s, m.X - pw - 10 * s);
            if (py + ph > Height - 6 * s) py = Math.Max(6 * s, m.Y - ph - 10 * s);

            RectangleF box = new RectangleF(px, py, pw, ph);
            UiStyle.Box(g, box, 6 * s, UiStyle.WithAlpha(UiStyle.Mix(UiStyle.Bg, Color.Black, .55f), 246), UiStyle.Line);

            float cy = py + 9 * s;
            UiStyle.Wrap(g, title, tf, tc, new RectangleF(px + pad, cy, innW, th + 2)); cy += th + 2 * s;
            if (bh > 0) { UiStyle.Wrap(g, text, bf, UiStyle.Text, new RectangleF(px + pad, cy, innW, bh + 2)); cy += bh + 6 * s; }
            if (sh > 0) UiStyle.Wrap(g, status, sf, sc, new RectangleF(px + pad, cy, innW, sh + 2));
        }

        void DrawToast(Graphics g, float x, float W)
        {
            // An empty toastR makes Animate's invalidations of it no-ops.
            if (toast == null) { toastR = RectangleF.Empty; return; }
            double age = (DateTime.Now - toastAt).TotalSeconds;
            // Fades in over 0.25 s and out over the last 0.4 s. Age 0.1 gives 0.4, and age 4.8
            // gives (5 − 4.8) / 0.4 = 0.5.
            float fade = (float)Math.Max(0, Math.Min(1, Math.Min(age / .25, (ToastLife - age) / .4)));
            // Cubic ease-out over 0.35 s. Age 0.175 gives 1 − 0.5³ = 0.875, so the banner has
            // risen most of its 26 × s.
            float ease = (float)(1 - Math.Pow(1 - Math.Min(1, age / .35), 3));

            float th = 60 * s;
            RectangleF mine = new RectangleF(x, Height - th - 12 * s + (1 - ease) * 26 * s, W, th);
            // Inflated so the partial redraw covers the glow, ring and sparks that reach past the
            // banner.
            toastR = RectangleF.Inflate(mine, 30 * s, 40 * s);

            // Lueur autour du bandeau.
            Color glow = UiStyle.Glyph;
            for (int r = 3; r >= 1; r--)
                using (GraphicsPath gp = UiStyle.Round(RectangleF.Inflate(mine, r * 2.5f * s, r * 2.5f * s), (10 + r * 2.5f) * s))
                using (Pen p = new Pen(UiStyle.WithAlpha(glow, (int)((12 + (3 - r) * 16) * fade)), 2.5f * s))
                    g.DrawPath(p, gp);

            UiStyle.Box(g, mine, 10 * s, UiStyle.WithAlpha(UiStyle.Mix(UiStyle.Bg, Color.Black, .3f), (int)(250 * fade)), UiStyle.WithAlpha(glow, (int)(220 * fade)));

            // Balayage lumineux.
            double sweep = (age - .4) / .8;
            if (sweep > 0 && sweep < 1)
            {
                // The clip is saved and restored so the rounded clip used for the shine does not
                // affect later drawing.
                GraphicsState st = g.Save();
                using (GraphicsPath clip = UiStyle.Round(mine, 10 * s)) g.SetClip(clip, CombineMode.Intersect);
                float sx = mine.X - 60 * s + (float)sweep * (mine.Width + 120 * s);
                using (LinearGradientBrush shine = new LinearGradientBrush(new RectangleF(sx - 40 * s, mine.Y, 80 * s, mine.Height),
                       Color.FromArgb(0, 255, 255, 255), Color.FromArgb(0, 255, 255, 255), 0f))
                {
                    ColorBlend cb = new ColorBlend(); cb.Positions = new[] { 0, .5f, 1 };
                    cb.Colors = new[] { Color.FromArgb(0, 255, 255, 255), Color.FromArgb((int)(55 * fade), 255, 255, 255), Color.FromArgb(0, 255, 255, 255) };
                    shine.InterpolationColors = cb;
                    g.FillRectangle(shine, sx - 40 * s, mine.Y, 80 * s, mine.Height);
                }
                g.Restore(st);
            }

            // Pastille : la médaille du succès « appuie » à l'apparition.
            float breathe = age < .5 ? (float)(1 + .35 * Math.Sin(Math.PI * Math.Min(1, age / .5)) * Math.Exp(-age * 3)) : 1;
            float dia = 38 * s * breathe;
            PointF ctr = new PointF(mine.X + 10 * s + 19 * s, mine.Y + th / 2);
            RectangleF badge = new RectangleF(ctr.X - dia / 2, ctr.Y - dia / 2, dia, dia);

            // Arrivée : un anneau qui s'évase avec des étincelles.
            if (age < 1.2)
            {
                // bt runs from 0 to 1 over 1.2 s. The ring grows from 19 × s to 65 × s while its
                // alpha and width shrink.
                double bt = age / 1.2;
                float rr = (float)(19 * s + bt * 46 * s);
                using (Pen p = new Pen(UiStyle.WithAlpha(glow, (int)(200 * (1 - bt))), (float)(3 * s * (1 - bt) + .5f)))
                    g.DrawEllipse(p, ctr.X - rr, ctr.Y - rr, rr * 2, rr * 2);
                using (GraphicsPath gp = new GraphicsPath())
                {
                    float gr = (float)(30 * s + bt * 20 * s);
                    gp.AddEllipse(ctr.X - gr, ctr.Y - gr, gr * 2, gr * 2);
                    using (PathGradientBrush pg = new PathGradientBrush(gp))
                    {
                        pg.CenterColor = UiStyle.WithAlpha(glow, (int)(150 * (1 - bt))); pg.SurroundColors = new[] { UiStyle.WithAlpha(glow, 0) };
                        g.FillPath(pg, gp);
                    }
                }
                // Fourteen sparks spread around the badge. Odd ones are offset in angle, and start
                // radius, travel and size vary with i, so they do not move in lockstep.
                for (int i = 0; i < 14; i++)
                {
                    double ang = i * Math.PI * 2 / 14 + (i % 2) * .2;
                    float rad = (float)((18 + i % 3 * 8) * s + bt * (40 + i % 4 * 10) * s);
                    PointF sp = new PointF(ctr.X + (float)Math.Cos(ang) * rad, ctr.Y + (float)Math.Sin(ang) * rad);
                    Color c = i % 3 == 0 ? UiStyle.Gold : i % 3 == 1 ? glow : Color.White;
                    float sdot = (float)((i % 2 == 0 ? 3.2 : 2.2) * s * (1 - bt));
                    using (SolidBrush b = new SolidBrush(UiStyle.WithAlpha(c, (int)(255 * (1 - bt) * fade))))
                        g.FillEllipse(b, sp.X - sdot, sp.Y - sdot, sdot * 2, sdot * 2);
                }
            }

            using (GraphicsPath gp = UiStyle.Round(badge, 7 * s * breathe))
            {
                using (LinearGradientBrush lb = new LinearGradientBrush(new RectangleF(badge.X - 1, badge.Y - 1, badge.Width + 2, badge.Height + 2),
                       UiStyle.WithAlpha(UiStyle.Deep, (int)(255 * fade)), UiStyle.WithAlpha(UiStyle.Deep2, (int)(255 * fade)), 45)) g.FillPath(lb, gp);
                using (Pen edge = new Pen(UiStyle.WithAlpha(glow, (int)(200 * fade)))) g.DrawPath(edge, gp);
            }
            UiStyle.Icon(g, toast.Glyph, 15 * s * breathe, UiStyle.WithAlpha(glow, (int)(255 * fade)), badge);

            // XP
            string gain = "+" + Game.N(toast.Xp) + " XP";
            Font gf = UiStyle.HeadingFont(14 * s, true);
            float gw = UiStyle.MeasureWidth(g, gain, gf) + 4;
            UiStyle.DrawText(g, gain, gf, UiStyle.WithAlpha(UiStyle.Green, (int)(255 * fade)), new RectangleF(mine.Right - gw - 12 * s, mine.Y, gw, th), 2);

            float tx = mine.X + 58 * s;
            float tw = mine.Right - gw - 20 * s - tx;
            UiStyle.DrawText(g, toast.Title, UiStyle.HeadingFont(10 * s, true), UiStyle.WithAlpha(glow, (int)(255 * fade)), new RectangleF(tx, mine.Y + 12 * s, tw, 14 * s), 0);
            UiStyle.DrawText(g, toast.Text, UiStyle.HeadingFont(14 * s, true), UiStyle.WithAlpha(UiStyle.Text, (int)(255 * fade)), new RectangleF(tx, mine.Y + 28 * s, tw, 18 * s), 0);

            // Clicking the banner skips to the next queued toast.
            AddHit(mine, "toast", NextToast);
        }

        // ------------------------------------------------------- overlay commun
        class Hit
        {
            /// <summary>
            /// Bounds are client coordinates from the paint that added the hit. A region carries
            /// either a Click action or a Tip painter.
            /// </summary>
            public RectangleF Bounds; public string Key;
            public Action Click; public Action<Graphics, PointF> Tip;
        }

        /// <summary>
        /// One queued notification: the glyph, the two text lines and the XP shown on the right.
        /// </summary>
        class ToastMsg
        {
            public char Glyph;
            public string Title, Text;
            public int Xp;
        }

        /// <summary>Bouton du formulaire : texte, clé de survol, clic.</summary>
        class Btn
        {
            public string Text, Key;
            public bool Primary;
            public Action Click;
        }

        /// <summary>Puce du panneau réglages : libellé, état et choix.</summary>
        class Opt
        {
            public string Text;
            public bool On;
            public Action Pick;
            /// <summary>Pastille de couleur (thèmes) ; Empty = puce de texte.</summary>
            public Color Swatch, Swatch2;
        }

        RectangleF Sheet(Graphics g, float pad, float maxW, float h, Color border)
        {
            // The sheet width is maxW × s, limited by the control width minus padding. Its height
            // h also sets contentO, and the overlay scroll is clamped to it here, during painting.
            float W = Math.Min(maxW * s, Width - 2 * pad);
            contentO = (int)(h + 2 * pad);
            scrollO = Clamp(scrollO, contentO);
            // A sheet that fits is placed pad to 36 × s from the top. One that is too tall starts
            // at pad and scrolls. At s = 1 and Height 600, a 400-high sheet sits at 36. At Height
            // 400, a 500-high one sits at 12 − scrollO.
            float y = h > Height - 2 * pad ? pad - scrollO : Math.Max(pad, Math.Min(36 * s, (Height - h) / 2));
            RectangleF box = new RectangleF((Width - W) / 2, y, W, h);
            for (int r = 3; r >= 1; r--)
                using (GraphicsPath gp = UiStyle.Round(RectangleF.Inflate(box, r * 2 * s, r * 2 * s), (12 + r * 2) * s))
                using (Pen glow = new Pen(UiStyle.WithAlpha(border, 10 + (3 - r) * 14), 2 * s))
                    g.DrawPath(glow, gp);
            UiStyle.Box(g, box, 12 * s, UiStyle.Mix(UiStyle.Bg, UiStyle.Card, .5f), UiStyle.WithAlpha(border, 200));
            AddHit(box, "sheet", null); // capte les clics qui ne visent pas un bouton
            return box;
        }

        void CloseX(Graphics g, RectangleF box)
        {
            RectangleF r = new RectangleF(box.Right - 34 * s, box.Y + 8 * s, 26 * s, 26 * s);
            // Closes the overlay. OnMouseUp then plays the close sound because the overlay became
            // empty.
            UiStyle.Icon(g, '\uE711', 11 * s, hot == "close" ? UiStyle.Text : UiStyle.Dim, r);
            AddHit(r, "close", Close);
        }

        // ------------------------------------------------------- classement complet
        void RanksOverlay(Graphics g, float pad)
        {
            Profile p = Game.CurrentProfile;
            Rank now = Ranks.Of(p.Xp);
            float W = Math.Min(440 * s, Width - 2 * pad);
            float cw = W - 32 * s;
            float gap = 8 * s;
            // Two columns under 300 × s, otherwise three.
            int cols = W < 300 * s ? 2 : 3;
            float cellW = (cw - (cols - 1) * gap) / cols;
            // Cells are about square, but at least 96 × s tall.
            float cellH = Math.Max(96 * s, cellW * 1.02f);
            // The top rank is drawn with its own locked style instead of the veil.
            int rows = (Ranks.All.Length + cols - 1) / cols;
            // The sheet height covers top padding, the grid, and the total-XP block under it. The
            // same terms set ty below.
            float H0 = 16 * s + rows * cellH + (rows - 1) * gap + 18 * s + 70 * s;
            RectangleF box = Sheet(g, pad, 440, H0, UiStyle.WithAlpha(now.Color, 255));
            CloseX(g, box);

            float gx = box.X + 16 * s, gy = box.Y + 16 * s;
            for (int i = 0; i < Ranks.All.Length; i++)
            {
                Rank rk = Ranks.All[i];
                RectangleF r = new RectangleF(gx + (i % cols) * (cellW + gap), gy + (i / cols) * (cellH + gap), cellW, cellH);
                // A rank is reached once total XP is at or above its threshold.
                bool cur = rk.Index == now.Index, got = p.Xp >= rk.Xp;
                UiStyle.Box(g, r, 8 * s, UiStyle.Mix(UiStyle.Card, rk.Color, cur ? .12f : .05f), UiStyle.WithAlpha(rk.Color, cur ? 230 : 70));
                float es = Math.Min(r.Width * .62f, cellH - 40 * s);
                // The last emblem is drawn in its locked style while it is not reached.
                Art.Emblem(g, i, new RectangleF(r.X + (r.Width - es) / 2, r.Y + 8 * s, es, es), Pulse, i == Ranks.All.Length - 1 && !got);
                if (!got && i != Ranks.All.Length - 1)
                    using (SolidBrush veil = new SolidBrush(UiStyle.WithAlpha(UiStyle.Card, 70)))
                        g.FillRectangle(veil, r.X + 1, r.Y + 1, r.Width - 2, es + 8 * s);
                UiStyle.DrawText(g, rk.Name, UiStyle.HeadingFont(12 * s, true), rk.Color, new RectangleF(r.X, r.Y + cellH - 34 * s, r.Width, 16 * s), 1);
                UiStyle.DrawText(g, Game.N(rk.Xp) + " XP", UiStyle.HeadingFont(10 * s, false), UiStyle.Dim, new RectangleF(r.X, r.Y + cellH - 18 * s, r.Width, 14 * s), 1);
                if (cur)
                {
                    Font bf = UiStyle.HeadingFont(9 * s, true);
                    string currentLabel = Localizer.Translate("ACTUEL", "CURRENT");
                    float bw = UiStyle.MeasureWidth(g, currentLabel, bf) + 12 * s;
                    // The "current" badge overlaps the top edge of its cell.
                    RectangleF badge = new RectangleF(r.Right - bw - 4 * s, r.Y - 7 * s, bw, 15 * s);
                    UiStyle.Box(g, badge, 3 * s, Color.FromArgb(18, 70, 84), UiStyle.Teal);
                    UiStyle.DrawText(g, currentLabel, bf, Color.FromArgb(160, 236, 248), badge, 1);
                }
            }

            float ty = gy + rows * cellH + (rows - 1) * gap + 18 * s;
            UiStyle.DrawText(g, Localizer.Translate("EXPÉRIENCE TOTALE", "TOTAL EXPERIENCE"), UiStyle.HeadingFont(10.5f * s, true), UiStyle.Dim, new RectangleF(gx, ty, cw, 14 * s), 0);
            UiStyle.DrawText(g, Game.N(p.Xp) + " XP", UiStyle.HeadingFont(12 * s, true), UiStyle.Text, new RectangleF(gx, ty, cw, 14 * s), 2);
            Rank nx = Ranks.Next(now);
            // Progress toward the next rank. From 1000 to 3000 with 1800 XP, the fraction is 800 /
            // 2000 = 0.4. At the top rank the bar is full.
            float frac = nx == null ? 1f : (float)(p.Xp - now.Xp) / (nx.Xp - now.Xp);
            Bar(g, new RectangleF(gx, ty + 22 * s, cw, 6 * s), frac, nx == null ? now.Color : nx.Color);
            string toGo = nx == null ? Localizer.Translate("Rang maximum atteint", "Top rank reached")
                                     : Localizer.Format("{0} XP avant {1}", "{0} XP to {1}", Game.N(nx.Xp - p.Xp), nx.Name);
            UiStyle.DrawText(g, toGo, UiStyle.BodyFont(11.5f * s, false), UiStyle.Dim, new RectangleF(gx, ty + 34 * s, cw, 16 * s), 0);
        }

        // ------------------------------------------------------- carte joueur
        void CardOverlay(Graphics g, float pad)
        {
            // With no row to show, the card closes itself.
            if (card == null) { Close(); return; }
            Online.Row r = card;
            Profile me = Game.CurrentProfile;
            // Soi-même : on affiche les données locales, plus à jour que le serveur.
            long xp = r.You ? Math.Max(r.Xp, me.Xp) : r.Xp;
            // Like XP, the time, sessions and best streak for the player's own card each take the
            // larger of the server value and the local one.
            long sec = r.You ? Math.Max(r.Seconds, me.ActiveSec) : r.Seconds;
            int sess = r.You ? Math.Max(r.Sessions, me.Sessions) : r.Sessions;
            // The player's own current streak always comes from local data.
            int streak = r.You ? Game.CurrentStreak : r.Streak;
            int best = r.You ? Math.Max(r.Best, me.BestStreak) : r.Best;
            Rank rk = Ranks.Of(xp);

            // A fixed-height sheet.
            float H0 = 374 * s;
            RectangleF box = Sheet(g, pad, 320, H0, Color.FromArgb(120, 200, 230));
            float gx = box.X + 16 * s, gw = box.Width - 32 * s;
            float y = box.Y + 14 * s;
            UiStyle.DrawText(g, Localizer.Translate("CARTE JOUEUR", "PLAYER CARD"), UiStyle.HeadingFont(12 * s, true), UiStyle.Text, new RectangleF(gx, y, gw - 30 * s, 18 * s), 0);
            CloseX(g, box);
            y += 34 * s;

            // Avatar cerclé de la couleur du rang.
            float av = 66 * s;
            RectangleF a = new RectangleF(box.X + (box.Width - av) / 2, y, av, av);
            using (Pen ring = new Pen(UiStyle.WithAlpha(rk.Color, 140), 2 * s)) g.DrawEllipse(ring, RectangleF.Inflate(a, 3 * s, 3 * s));
            Art.Avatar(g, a, r.Hue, r.Name, Photo(r));
            y += av + 10 * s;
            UiStyle.DrawText(g, r.Name, UiStyle.HeadingFont(18 * s, true), UiStyle.Text, new RectangleF(gx, y, gw, 24 * s), 1);
            y += 26 * s;
            UiStyle.DrawText(g, rk.Name + "  •  " + Game.N(xp) + " XP", UiStyle.HeadingFont(11.5f * s, true), rk.Color, new RectangleF(gx, y, gw, 16 * s), 1);
            y += 30 * s;

            // 4 cartes de stats
            float mgap = 6 * s, mw = (gw - 3 * mgap) / 4, mh = 70 * s;
            MiniStat(g, new RectangleF(gx, y, mw, mh), '\uE945', UiStyle.Purple, Game.N(sess), Localizer.Translate("SESSIONS", "SESSIONS"));
            MiniStat(g, new RectangleF(gx + (mw + mgap), y, mw, mh), '\uE823', UiStyle.Purple, Game.Dur(sec), Localizer.Translate("TEMPS", "TIME"));
            MiniStat(g, new RectangleF(gx + 2 * (mw + mgap), y, mw, mh), '\uECAD', UiStyle.Streak, streak.ToString(), Localizer.Translate("SÉRIE", "STREAK"));
            // A rank of 0 or below shows "-". From 1000 it shows "1k+".
            string rankV = r.Rank <= 0 ? "-" : (r.Rank >= 1000 ? "1k+" : "#" + r.Rank);
            // A zero glyph makes MiniStat draw a trophy instead of an icon.
            MiniStat(g, new RectangleF(gx + 3 * (mw + mgap), y, mw, mh), '\0', UiStyle.Gold, rankV, "RANK");
            y += mh + 12 * s;

            // Rang actuel
            RectangleF strip = new RectangleF(gx, y, gw, 64 * s);
            UiStyle.Box(g, strip, 9 * s, UiStyle.Mix(UiStyle.Card, rk.Color, .05f), UiStyle.WithAlpha(rk.Color, 60));
            Art.Emblem(g, rk.Index, new RectangleF(strip.X + 8 * s, strip.Y + 8 * s, 48 * s, 48 * s), Pulse, false);
            UiStyle.DrawText(g, Localizer.Translate("RANG ACTUEL", "CURRENT RANK"), UiStyle.HeadingFont(9.5f * s, true), UiStyle.Dim, new RectangleF(strip.X + 64 * s, strip.Y + 12 * s, gw - 70 * s, 13 * s), 0);
            UiStyle.DrawText(g, rk.Name, UiStyle.HeadingFont(15 * s, true), rk.Color, new RectangleF(strip.X + 64 * s, strip.Y + 25 * s, gw - 70 * s, 20 * s), 0);
            UiStyle.DrawText(g, Game.N(xp) + " XP", UiStyle.HeadingFont(10.5f * s, false), UiStyle.Dim, new RectangleF(strip.X + 64 * s, strip.Y + 43 * s, gw - 70 * s, 14 * s), 0);
            y = strip.Bottom + 14 * s;

            // Série & mise à jour
            UiStyle.Icon(g, '\uECAD', 11 * s, UiStyle.Streak, new RectangleF(gx, y, 14 * s, 16 * s));
            UiStyle.DrawText(g, Localizer.Format("Record : {0}d", "Best: {0}d", best), UiStyle.BodyFont(11.5f * s, false), UiStyle.Dim, new RectangleF(gx + 18 * s, y, gw / 2, 16 * s), 0);
            // The player's own card always reads as just updated.
            UiStyle.DrawText(g, Ago(r.You ? Game.Unix() : r.Updated), UiStyle.BodyFont(11.5f * s, false), UiStyle.Dim, new RectangleF(gx + gw / 2, y, gw / 2, 16 * s), 2);
        }

        void MiniStat(Graphics g, RectangleF r, char glyph, Color c, string value, string label)
        {
            UiStyle.Box(g, r, 8 * s, UiStyle.Card, UiStyle.Border);
            RectangleF ir = new RectangleF(r.X, r.Y + 8 * s, r.Width, 18 * s);
            if (glyph == 0) Art.Trophy(g, new RectangleF(r.X + r.Width / 2 - 8 * s, ir.Y + 1 * s, 16 * s, 16 * s), c);
            else UiStyle.Icon(g, glyph, 13 * s, c, ir);
            // The value switches from 15 × s to 11.5 × s when it would be wider than the card less
            // 6 × s.
            UiStyle.DrawText(g, value, UiStyle.HeadingFont(UiStyle.MeasureWidth(g, value, UiStyle.HeadingFont(15 * s, true)) > r.Width - 6 * s ? 11.5f * s : 15 * s, true), UiStyle.Text,
                 new RectangleF(r.X, r.Y + 30 * s, r.Width, 20 * s), 1);
            UiStyle.DrawText(g, label, UiStyle.HeadingFont(9 * s, true), UiStyle.Dim, new RectangleF(r.X, r.Y + 50 * s, r.Width, 13 * s), 1);
        }

        static string Ago(long unix)
        {
            // A missing timestamp shows nothing.
            if (unix <= 0) return "";
            // Thresholds: under 90 s reads "just now", under an hour shows minutes, under a day
            // hours, then days. 3000 s gives 50 minutes, and 5400 s gives 1 hour by integer
            // division.
            long s = Game.Unix() - unix;
            if (s < 90) return Localizer.Translate("À l'instant", "Just now");
            if (s < 3600) return Localizer.Format("il y a {0} min", "{0}m ago", s / 60);
            if (s < 86400) return Localizer.Format("il y a {0} h", "{0}h ago", s / 3600);
            return Localizer.Format("il y a {0} j", "{0}d ago", s / 86400);
        }

        void PickPhoto()
        {
            // The dialog is modal to this control. The file name and an error message come back
            // through Avatars.SetMine.
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Title = Localizer.Translate("Photo de profil", "Profile photo");
                dlg.Filter = Localizer.Translate("Images", "Images") + "|*.jpg;*.jpeg;*.png;*.bmp;*.gif";
                if (dlg.ShowDialog(this) != DialogResult.OK) return;
                string error;
                photoError = Avatars.SetMine(dlg.FileName, out error) ? "" : error;
                if (photoError.Length > 0) SoundEffects.Play(SoundEffects.SoundCue.Error);
                // Clears any older server-side photo error so it does not replace the new note.
                Online.AvatarError = "";
                // La photo part sur le serveur dès qu'on est connecté ; sinon elle
                // restera en attente (envoyée quand on rejoint le classement).
                if (photoError.Length == 0 && Online.CanSync) Online.Refresh(true);
            }
            Invalidate();
        }

        // Soi-même : la photo locale tient lieu d'image tant que l'envoi en
        // cours n'a pas fini ; sinon on retombe sur le cache réseau.
        static Image Photo(Online.Row r)
        {
            // Other players' photos come from the network cache.
            if (!r.You) return Avatars.Get(r.Avatar);
            Image mine = Avatars.Mine;
            // The local photo wins when it exists. When AvatarOp is 2, the local value is returned
            // even if it is null, so the cached network copy is not shown.
            return mine != null || Game.CurrentProfile.AvatarOp == 2 ? mine : Avatars.Get(r.Avatar);
        }

        /// <summary>Place les boutons en ligne, à la ligne quand la largeur
        /// utile est atteinte. Renvoie le y sous la dernière ligne.</summary>
        float Buttons(Graphics g, float x, float y, float w, List<Btn> list, bool draw)
        {
            float cx = x, gap = 8 * s;
            foreach (Btn b in list)
            {
                float bw = ButtonW(g, b.Text);
                // Wraps when a button after the first would pass the row width. With draw false,
                // this only measures the height the buttons would take.
                if (cx > x && cx + bw > x + w) { cx = x; y += 26 * s + gap; }
                if (draw) { RectangleF r = Button(g, cx, y, b.Text, b.Primary, b.Key); AddHit(r, b.Key, b.Click); }
                cx += bw + gap;
            }
            return y + 26 * s;
        }

        // ------------------------------------------------------ pseudo & réseau
        void SetupOverlay(Graphics g, float pad)
        {
            // The sheet is measured first with non-drawing Buttons calls and text wraps, then
            // Sheet places it, then the same steps are drawn at the real position.
            string info = Localizer.Translate("Choisis le pseudo affiché dans le classement mondial. Seuls ton pseudo, ta photo et tes stats de montage (XP, temps, sessions, série) sont partagés.",
                              "Pick the name shown on the global leaderboard. Only your name, photo and editing stats (XP, time, sessions, streak) are shared.");
            float W = Math.Min(340 * s, Width - 2 * pad), iw = W - 36 * s;
            Font f = UiStyle.BodyFont(11.5f * s, false);
            Font df = UiStyle.BodyFont(11 * s, false);
            float th = UiStyle.WrapH(g, info, f, iw);

            Image mine = Avatars.Mine;
            // Online with a name: the buttons read Save and Leave instead of Join and Stay offline.
            bool joined = Game.CurrentProfile.Online && Game.CurrentProfile.Name.Length > 0;
            List<Btn> left = new List<Btn> { new Btn {
                Text = mine != null ? Localizer.Translate("Changer la photo", "Change photo") : Localizer.Translate("Ajouter une photo", "Add a photo"),
                Key = "pick", Click = PickPhoto } };
            if (mine != null)
                left.Add(new Btn { Text = Localizer.Translate("Retirer", "Remove"), Key = "unpick", Click = () =>
                    {
                        Avatars.RemoveMine(); photoError = ""; Online.AvatarError = "";
                        if (Online.CanSync) Online.Refresh(true);
                    } });
            List<Btn> right = new List<Btn> {
                new Btn { Text = joined ? Localizer.Translate("Enregistrer", "Save") : Localizer.Translate("Rejoindre le classement", "Join leaderboard"),
                          Key = "dojoin", Primary = true, Click = Join },
                new Btn { Text = joined ? Localizer.Translate("Quitter le classement", "Leave leaderboard") : Localizer.Translate("Rester hors ligne", "Stay offline"),
                          Key = "dooff", Click = Offline }
            };

            // Rangée de la photo : avatar à gauche, boutons qui passent à la
            // ligne plutôt que de déborder quand la largeur manque.
            float avatarW = 56 * s, gap = 12 * s;
            // The photo row is as tall as the avatar, or as the wrapped button rows when those are
            // taller.
            float rowH = Math.Max(avatarW, Buttons(g, 0, 4 * s, iw - avatarW - gap, left, false));

            // The note shows, in order of priority: the local photo error, the server photo error,
            // an upload in progress while syncing, a pending-upload note, or the default public
            // notice.
            string note = photoError.Length > 0 ? photoError
                        : Online.AvatarError.Length > 0 ? Online.AvatarError
                        : Game.CurrentProfile.AvatarOp != 0 && Online.CanSync ? Localizer.Translate("Envoi de la photo…", "Uploading photo…")
                        : Game.CurrentProfile.AvatarOp == 1 ? Localizer.Translate("Envoyée quand tu rejoins le classement.", "Uploaded when you join the leaderboard.")
                        : Localizer.Translate("Visible par tous. Une image choquante sera retirée.", "Public. Offensive images get removed.");
            Color noteC = photoError.Length > 0 || Online.AvatarError.Length > 0 ? UiStyle.Error : UiStyle.Faint;
            float noteH = UiStyle.WrapH(g, note, df, iw);

            float errH = setupError.Length > 0 ? UiStyle.WrapH(g, setupError, df, iw) + 6 * s : 0;
            float rowsH = Buttons(g, 0, 0, iw, right, false);
            // This sum must match the y steps in the drawing code below. Changing one without the
            // other mis-sizes the sheet.
            float H0 = 16 * s + 28 * s + th + 14 * s + rowH + 8 * s + noteH + 14 * s + 36 * s + 8 * s + errH + 8 * s + rowsH + 16 * s + 22 * s;

            RectangleF box = Sheet(g, pad, 340, H0, UiStyle.Gold);
            float gx = box.X + 18 * s, gw = W - 36 * s;
            float y = box.Y + 16 * s;
            UiStyle.DrawText(g, Localizer.Translate("TON PROFIL", "YOUR PROFILE"), UiStyle.HeadingFont(12 * s, true), UiStyle.Gold, new RectangleF(gx, y, gw - 30 * s, 18 * s), 0);
            CloseX(g, box);
            y += 28 * s;
            UiStyle.Wrap(g, info, f, UiStyle.Dim, new RectangleF(gx, y, gw, th + 2));
            y += th + 14 * s;

            RectangleF ar = new RectangleF(gx, y, avatarW, avatarW);
            // The preview uses the text being typed, so the fallback initial changes live.
            Art.Avatar(g, ar, Game.CurrentProfile.Hue, nameBox.Text.Trim().Length > 0 ? nameBox.Text.Trim() : "?", mine);
            AddHit(ar, "photo", PickPhoto);
            Buttons(g, gx + avatarW + gap, y + 4 * s, iw - avatarW - gap, left, true);
            y += rowH + 8 * s;
            UiStyle.Wrap(g, note, df, noteC, new RectangleF(gx, y, gw, noteH + 2));
            y += noteH + 14 * s;

            RectangleF field = new RectangleF(gx, y, gw, 36 * s);
            UiStyle.Box(g, field, 7 * s, UiStyle.Card2, nameBox.Focused ? UiStyle.WithAlpha(UiStyle.Gold, 200) : UiStyle.Line);
            Font nf = UiStyle.BodyFont(14 * s, false);
            if (!ReferenceEquals(nameBox.Font, nf)) nameBox.Font = nf;   // posé seulement au changement
            if (nameBox.BackColor != UiStyle.Card2) nameBox.BackColor = UiStyle.Card2;
            if (nameBox.ForeColor != UiStyle.Text) nameBox.ForeColor = UiStyle.Text;
            // Centres the TextBox vertically in the drawn field using its PreferredHeight, with 12
            // × s insets on the sides.
            Rectangle want = Rectangle.Round(new RectangleF(field.X + 12 * s, field.Y + (field.Height - nameBox.PreferredHeight) / 2, field.Width - 24 * s, nameBox.PreferredHeight));
            if (nameBox.Bounds != want) nameBox.Bounds = want;
            // Jamais visible hors fenêtre.
            bool showName = want.Top >= 0 && want.Bottom <= Height;
            if (nameBox.Visible != showName) nameBox.Visible = showName;
            y = field.Bottom + 8 * s;

            if (errH > 0)
            {
                UiStyle.Wrap(g, setupError, df, UiStyle.Error, new RectangleF(gx, y, gw, errH));
                y += errH;
            }

            y += 8 * s;
            // Primary and secondary buttons wrap to several rows on narrow sheets.
            y = Buttons(g, gx, y, gw, right, true) + 16 * s;
            UiStyle.DrawText(g, "TeldaRen · @vendor.example", UiStyle.BodyFont(10.5f * s, false), UiStyle.Faint, new RectangleF(gx, y, gw, 16 * s), 0);
        }

        // ------------------------------------------------------- réglages
        float Chips(Graphics g, float x, float y, float w, string key, List<Opt> opts, bool draw)
        {
            Font f = UiStyle.BodyFont(12 * s, true);
            // Chips wrap exactly like Buttons, but with a 28 × s height and a 6 × s gap. With draw
            // false, only the resulting bottom edge is computed.
            float cx = x, gap = 6 * s, h = 28 * s;
            for (int i = 0; i < opts.Count; i++)
            {
                Opt o = opts[i];
                bool swatch = o.Swatch != Color.Empty;
                // A chip is the text width plus 22 × s of padding, plus 22 × s more when it shows
                // a colour swatch.
                float w0 = UiStyle.MeasureWidth(g, o.Text, f) + 22 * s + (swatch ? 22 * s : 0);
                if (cx > x && cx + w0 > x + w) { cx = x; y += h + gap; }
                if (draw)
                {
                    RectangleF r = new RectangleF(cx, y, w0, h);
                    // The hover key starts with "opt", so OnMouseUp leaves these clicks silent and
                    // the Pick action plays its own sound.
                    string key1 = "opt" + key + i;
                    bool over = hot == key1;
                    UiStyle.Box(g, r, 7 * s, o.On ? UiStyle.WithAlpha(UiStyle.Red, 40) : over ? UiStyle.Hover : UiStyle.Card, o.On ? UiStyle.Red : UiStyle.Line);
                    float tx = r.X + 11 * s;
                    if (swatch)
                    {
                        RectangleF sw = new RectangleF(tx, r.Y + 7 * s, 14 * s, 14 * s);
                        using (SolidBrush b = new SolidBrush(o.Swatch)) g.FillEllipse(b, sw);
                        // The second colour covers half of the swatch, as a 180° pie starting at
                        // −45°.
                        using (SolidBrush b = new SolidBrush(o.Swatch2)) g.FillPie(b, sw.X, sw.Y, sw.Width, sw.Height, -45, 180);
                        using (Pen p = new Pen(UiStyle.Line)) g.DrawEllipse(p, sw);
                        tx += 22 * s;
                    }
                    UiStyle.DrawText(g, o.Text, f, o.On ? UiStyle.Text : UiStyle.Mix(UiStyle.Dim, UiStyle.Text, .4f), new RectangleF(tx, r.Y, r.Right - tx - 8 * s, h), 0);
                    Action pick = o.Pick;
                    // Every choice is saved to disk immediately and repainted, since Pick changes
                    // the profile directly.
                    AddHit(r, key1, () => { pick(); Game.Save(true); Invalidate(); });
                }
                cx += w0 + gap;
            }
            return y + h;
        }

        void SettingsOverlay(Graphics g, float pad)
        {
            Profile p = Game.CurrentProfile;
            float W = Math.Min(420 * s, Width - 2 * pad), iw = W - 36 * s;
            Font lab = UiStyle.HeadingFont(10.5f * s, true), dim = UiStyle.BodyFont(11 * s, false);

            // Listes d'abord : la hauteur pliante en dépend.
            List<Opt> langs = new List<Opt>();
            // A negative Lang stands for the automatic choice. The other chips store their index
            // into Localizer.Names.
            langs.Add(new Opt { Text = Localizer.Translate("Auto (Windows)", "Auto (Windows)"), On = p.Lang < 0, Pick = () => { p.Lang = -1; SoundEffects.Play(SoundEffects.SoundCue.Toggle); } });
            for (int i = 0; i < Localizer.Names.Length; i++) { int ii = i; langs.Add(new Opt { Text = Localizer.Names[i], On = p.Lang == i, Pick = () => { p.Lang = ii; SoundEffects.Play(SoundEffects.SoundCue.Toggle); } }); }

            List<Opt> themes = new List<Opt>();
            for (int i = 0; i < UiStyle.Themes.Length; i++)
            {
                // The theme at index 4 gets fixed swatch colours instead of colours read from a
                // palette.
                int ii = i; Palette pl = i == 4 ? null : UiStyle.Themes[i];
                themes.Add(new Opt { Text = UiStyle.ThemeName(i), On = p.Theme == i, Pick = () => { p.Theme = ii; SoundEffects.Play(SoundEffects.SoundCue.Toggle); },
                    Swatch = pl != null ? pl.Card : Color.FromArgb(60, 60, 60), Swatch2 = pl != null ? pl.Accent : Color.FromArgb(51, 153, 255) });
            }

            string[] lv = { Localizer.Translate("Coupés", "Off"), Localizer.Translate("Bas", "Low"), Localizer.Translate("Normal", "Normal"), Localizer.Translate("Fort", "High") };
            List<Opt> sounds = new List<Opt>();
            for (int i = 0; i < 4; i++)
            {
                int ii = i;
                sounds.Add(new Opt { Text = lv[i], On = p.Sound == i, Pick = () =>
                    {
                        p.Sound = ii;
                        // Choosing a sound level previews the unlock sound at that level, unless
                        // sounds are turned off.
                        if (ii > 0) SoundEffects.Play(SoundEffects.SoundCue.Unlock, ii);
                    } });
            }

            List<Opt> idle = new List<Opt>();
            // Idle timeouts in seconds, with 60 shown as "1 min". The chosen value is the one
            // quoted in the session tooltip.
            int[] idleChoices = { 5, 10, 30, 60 };
            foreach (int sec in idleChoices)
            {
                int ii = sec;
                idle.Add(new Opt { Text = sec < 60 ? sec + " s" : (sec / 60) + " min", On = p.IdleSec == sec, Pick = () => { p.IdleSec = ii; SoundEffects.Play(SoundEffects.SoundCue.Toggle); } });
            }
            string hint = Localizer.Translate("Le chrono et l'XP se mettent en pause quand tu ne touches ni la souris ni le clavier dans VEGAS pendant ce temps.",
                              "The timer and XP pause when you don't touch the mouse or keyboard in VEGAS for this long.");
            float hintH = UiStyle.WrapH(g, hint, dim, iw);

            float g0 = 18 * s, g1 = 8 * s;
            // The height is computed by running each Chips group without drawing. Each term
            // mirrors a y step in the drawing below.
            float H0 = 16 * s + 30 * s + (g0 + g1) + Chips(g, 0, 0, iw, "l", langs, false)
                     + g0 + (g0 + g1) + Chips(g, 0, 0, iw, "t", themes, false)
                     + g0 + (g0 + g1) + Chips(g, 0, 0, iw, "s", sounds, false)
                     + g0 + (g0 + g1) + Chips(g, 0, 0, iw, "i", idle, false) + 6 * s + hintH
                     + g0 + 26 * s + 18 * s + 16 * s + 14 * s;

            RectangleF box = Sheet(g, pad, 420, H0, UiStyle.Red);
            float gx = box.X + 18 * s;
            float y = box.Y + 16 * s;

            UiStyle.DrawText(g, Localizer.Translate("RÉGLAGES", "SETTINGS"), UiStyle.HeadingFont(12 * s, true), UiStyle.Red, new RectangleF(gx, y, iw - 30 * s, 18 * s), 0);
            CloseX(g, box);
            y += 30 * s;

            UiStyle.DrawText(g, Localizer.Translate("LANGUE", "LANGUAGE"), lab, UiStyle.Dim, new RectangleF(gx, y, iw, 18 * s), 0); y += g0 + g1;
            y = Chips(g, gx, y, iw, "l", langs, true) + g0;

            UiStyle.DrawText(g, Localizer.Translate("THÈME", "THEME"), lab, UiStyle.Dim, new RectangleF(gx, y, iw, 18 * s), 0); y += g0 + g1;
            y = Chips(g, gx, y, iw, "t", themes, true) + g0;

            UiStyle.DrawText(g, Localizer.Translate("SONS", "SOUNDS"), lab, UiStyle.Dim, new RectangleF(gx, y, iw, 18 * s), 0); y += g0 + g1;
            y = Chips(g, gx, y, iw, "s", sounds, true) + g0;

            UiStyle.DrawText(g, Localizer.Translate("PAUSE AUTOMATIQUE", "AUTO PAUSE"), lab, UiStyle.Dim, new RectangleF(gx, y, iw, 18 * s), 0); y += g0 + g1;
            y = Chips(g, gx, y, iw, "i", idle, true) + 6 * s;
            UiStyle.Wrap(g, hint, dim, UiStyle.Faint, new RectangleF(gx, y, iw, hintH + 2)); y += hintH + g0;

            // Lien site : accès au profil et au classement web.
            RectangleF prof = Button(g, gx, y, Localizer.Translate("Modifier mon profil", "Edit my profile"), false, "editprof");
            AddHit(prof, "editprof", () => Open("setup"));
            RectangleF link = new RectangleF(prof.Right + 10 * s, y, Math.Max(10 * s, gx + iw - prof.Right - 10 * s), 26 * s);
            UiStyle.DrawText(g, "vendor.example/ranked", UiStyle.BodyFont(11 * s, false), hot == "site" ? UiStyle.Text : UiStyle.Dim, link, 2);
            // Opens the link through the shell. Any failure to start it is ignored.
            AddHit(link, "site", () => { try { System.Diagnostics.Process.Start("https://vendor.example/ranked"); } catch { } });

            y += 26 * s + 18 * s;
            // The version is shown with two components, major and minor.
            UiStyle.DrawText(g, "TeldaRen v" + typeof(RankedPanel).Assembly.GetName().Version.ToString(2) + " · @vendor.example",
                 UiStyle.BodyFont(10.5f * s, false), UiStyle.Faint, new RectangleF(gx, y, iw, 16 * s), 0);
        }
    }
}
