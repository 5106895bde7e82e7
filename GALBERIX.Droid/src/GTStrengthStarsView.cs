/*
 * Strength shown as five stars: a strength of 0 to 100 gives one star per 20 points, in half
 * stars. Players' stars are green, teams' gold. GetEncodedStarsView draws the same stars as a PNG
 * in base64 for HTML (mail texts).
 */
using System;
using System.Text;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using SkiaSharp;

namespace GALBERIX.Droid
{
    /// <summary>
    /// Shows the stars as text: a single TextView holds five star characters. The base64 image is
    /// drawn separately with SkiaSharp and does not use this view.
    /// </summary>
    public class GTStrengthStarsView : FrameLayout
    {
        public const int StarsCount = 5;
        const decimal StrengthPerStar = 20;
        const int StarSize = 24;

        TextView _starsText;
        decimal _strength;
        /// <summary>
        /// Starts true, and field initializers run before the constructor bodies, so the first
        /// UpdateStars in Initialize already uses the player colour.
        /// </summary>
        bool _forPlayer = true;

        #region Constructors
        public GTStrengthStarsView(Context context) : base(context)
        {
            Initialize();
        }

        public GTStrengthStarsView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public GTStrengthStarsView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        protected GTStrengthStarsView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Initialize();
        }
        #endregion

        void Initialize()
        {
            _starsText = new TextView(Context);
            AddView(_starsText);
            UpdateStars();
        }

        public bool ForPlayer
        {
            get => _forPlayer;
            set
            {
                _forPlayer = value;
                UpdateStars();
            }
        }

        public decimal Strength
        {
            get => _strength;
            set
            {
                _strength = value;
                UpdateStars();
            }
        }

        /// <summary>
        /// Filled stars for the strength, in halves: 0, 0.5, 1 ... 5.
        /// </summary>
        public decimal Stars => GetStars(_strength);

        static decimal GetStars(decimal strength)
        {
            // Clamps the strength to 0..100 before dividing by 20, so 130 gives 5 and -10 gives 0.
            var stars = Math.Min(Math.Max(strength, 0), StarsCount * StrengthPerStar) / StrengthPerStar;
            // Rounds to the nearest half: 57 gives 2.85, doubled 5.7, rounded 6, halved 3; 45
            // gives 2.25, doubled 4.5, rounded away from zero to 5, halved 2.5.
            return Math.Round(stars * 2, MidpointRounding.AwayFromZero) / 2;
        }

        void UpdateStars()
        {
            var stars = Stars;
            var text = new StringBuilder();
            for (var i = 0; i < StarsCount; i++)
            {
                // Star i is full when stars reach i + 1, half when stars lie between i and i + 1,
                // else empty; 2.5 gives ★★½☆☆.
                text.Append(stars >= i + 1 ? '★' : stars > i ? '½' : '☆');
            }

            _starsText.Text = text.ToString();
            // Any non-player strength uses the orange colour resource.
            _starsText.SetTextColor((ForPlayer ? Resource.Color.star_green : Resource.Color.orange).ToColor(Context));
        }

        /// <summary>
        /// The stars of a player's strength as a PNG image, base64 encoded.
        /// </summary>
        public static string GetEncodedStarsView(Context context, decimal strength)
        {
            var stars = (float)GetStars(strength);
            // The image always uses the green colour, whatever strength it shows.
            var color = Resource.Color.star_green.ToColor(context);
            var filled = new SKColor(color.R, color.G, color.B, color.A);
            var empty = new SKColor(200, 200, 200);

            // One row of five 24-pixel cells, 120 by 24 pixels.
            using (var surface = SKSurface.Create(new SKImageInfo(StarSize * StarsCount, StarSize)))
            {
                var canvas = surface.Canvas;
                canvas.Clear(SKColors.Transparent);
                using (var path = CreateStarPath(StarSize / 2f))
                using (var emptyPaint = new SKPaint { Color = empty, IsAntialias = true })
                using (var filledPaint = new SKPaint { Color = filled, IsAntialias = true })
                {
                    for (var i = 0; i < StarsCount; i++)
                    {
                        canvas.Save();
                        // Moves the origin to the centre of cell i, where the centred star path
                        // lands; star 2 is centred at (60, 12).
                        canvas.Translate(i * StarSize + StarSize / 2f, StarSize / 2f);
                        // The grey empty star is drawn first and the filled part is painted over
                        // it.
                        canvas.DrawPath(path, emptyPaint);
                        // Fraction of star i to fill: with 2.5 stars, stars 0 and 1 get 1, star 2
                        // gets 0.5, the rest 0.
                        var part = Math.Min(Math.Max(stars - i, 0), 1);
                        if (part > 0)
                        {
                            // Keeps only the left StarSize * part of the cell; for 0.5 that spans
                            // x from -12 to 0, the star's left half.
                            canvas.ClipRect(new SKRect(-StarSize / 2f, -StarSize / 2f, -StarSize / 2f + StarSize * part, StarSize / 2f));
                            canvas.DrawPath(path, filledPaint);
                        }
                        // Undoes this star's translate and clip, so the next star starts from the
                        // plain canvas.
                        canvas.Restore();
                    }
                }

                using (var image = surface.Snapshot())
                using (var data = image.Encode(SKEncodedImageFormat.Png, 100))
                {
                    return Convert.ToBase64String(data.ToArray());
                }
            }
        }

        static SKPath CreateStarPath(float radius)
        {
            var path = new SKPath();
            for (var i = 0; i < 10; i++)
            {
                // Even points lie on the outer radius and odd ones on 0.45 of it, giving five tips
                // and five notches.
                var r = i % 2 == 0 ? radius : radius * 0.45f;
                // Points are 36 degrees apart starting at -90 degrees, so with y growing downwards
                // the first tip points straight up.
                var angle = Math.PI / 5 * i - Math.PI / 2;
                var point = new SKPoint((float)(r * Math.Cos(angle)), (float)(r * Math.Sin(angle)));
                if (i == 0)
                {
                    path.MoveTo(point);
                }
                else
                {
                    path.LineTo(point);
                }
            }
            path.Close();
            return path;
        }
    }
}
