/*
 * Produces translucent random colors as frozen brushes and caches one brush per command group
 * name, all from one fixed-seed generator, so the color sequence repeats on each run.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Media;

namespace LanraRa.Views.Tools
{
    /// <summary>
    /// ColorTools provides color operations
    /// </summary>
    public static class ColorTools
    {
        #region Variables

        /// <summary>
        /// Seeded with 2 in the static constructor; every color request advances this shared
        /// sequence.
        /// </summary>
        static readonly Random Random;

        /// <summary>
        /// Keeps the first brush made for each group name, so later lookups return that same
        /// instance.
        /// </summary>
        static readonly Dictionary<string, SolidColorBrush> CommandsGroupColors = new Dictionary<string, SolidColorBrush>();
        #endregion

        static ColorTools()
        {
            Random = new Random(2);
        }

        /// <summary>
        /// Picks the brush.
        /// </summary>
        static Brush PickBrush()
        {
            Type brushesType = typeof(Brushes);

            PropertyInfo[] properties = brushesType.GetProperties();

            int random = Random.Next(properties.Length);
            // Brushes exposes only static properties, so GetValue reads them with a null target.
            var result = (Brush)properties[random].GetValue(null, null);

            return result;
        }

        public static Brush GetCommandGroupBrush(string name)
        {
            // A brush is made even when the name is cached, so each call advances the random
            // sequence.
            var result = GetNextBrush();
            // A null name makes the dictionary throw ArgumentNullException.
            if (!CommandsGroupColors.ContainsKey(name))
            {
                CommandsGroupColors.Add(name, result);
            }
            else
            {
                result = CommandsGroupColors[name];
            }

            return result;
        }

        /// <summary>
        /// Gets a new frozen brush of a random color.
        /// </summary>
        public static System.Windows.Media.SolidColorBrush GetNextBrush()
        {
            var result = new SolidColorBrush(GetNext());
            // Freezing makes the brush immutable and shareable across threads.
            result.Freeze();
            return result;
        }

        /// <summary>
        /// Gets the next.
        /// </summary>
        public static Color GetNext()
        {
            var colors = new byte[3];
            // Next(240) yields 0 to 239, so each channel ranges 15 to 254.
            colors[0] = (byte)(Random.Next(240) + 15);
            colors[1] = (byte)(Random.Next(240) + 15);
            colors[2] = (byte)(Random.Next(240) + 15);
            // Alpha 200 of 255 keeps colors slightly translucent.
            var result = new Color { A = 200, R = colors[0], B = colors[1], G = colors[2] };

            return result;
        }
    }
}
