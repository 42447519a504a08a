/*
 * Holds measurement labels, unit strings and numeric format strings as constants. Alongside them
 * is a lazily created single instance that caches six brushes. Every static brush property reads
 * through Instance, so the first access to any of them builds the instance and looks up all six
 * brushes at once. GetBrushes returns those same cached brush objects in a new dictionary on each
 * call.
 */
using MPModel.Tools.Enums;
using MPModel.Tools.Wpf;
using System.Collections.Generic;
using System.Windows.Media;

namespace LanraRa.Resources
{
    public sealed class Constants
    {
        #region MEASURE

        public const string T1 = "t1";
        public const string T2 = "t2";
        public const string T3 = "t3";
        public const string T4 = "t4";
        public const string T5 = "t5";
        public const string T6 = "t6";
        public const string V1NOISE = "V1 noise";
        public const string V1 = "V1";
        public const string V2NOISE = "V2 noise";
        public const string TR = "Tr";
        public const string TF = "Tf";
        public const string RINGINGLEVEL = "Ringing Level";
        public const string RINGINGDURATION = "Ringing Duration";
        public const string OVERSHOOT = "Overshoot";
        public const string OVERSHOOTDURATION = "Overshoot Duration";
        public const string UNDERSHOOT = "Undershoot";
        public const string UNDERSHOOTDURATION = "Undershoot Duration";

        /// <summary>
        /// Unlike CMeasureUnitValues, these unit strings carry no leading space.
        /// </summary>
        public const string UNITNS = "ns";
        public const string UNITUS = "µs";
        public const string UNITPERCENT = "%";
        public const string UNITMV = "mV";

        /// <summary>
        /// These are standard .NET numeric formats: group separators with 0, 1 or 2 decimals. For
        /// example, 1234.567.ToString("N1") gives "1,234.6" under en-US culture.
        /// </summary>
        public const string VALUESTRINGFORMATN0 = "N0";
        public const string VALUESTRINGFORMATN1 = "N1";
        public const string VALUESTRINGFORMATN2 = "N2";
        #endregion

        #region Singleton

        /// <summary>
        /// Lazy&lt;T&gt; defaults to thread-safe creation, so the constructor runs once even if
        /// several threads hit a brush property first.
        /// </summary>
        private static readonly System.Lazy<Constants> _lazy = new System.Lazy<Constants>(() => new Constants());

        /// <summary>
        /// This is private, so outside code reaches the cached brushes only through the static
        /// properties.
        /// </summary>
        private static Constants Instance
        {
            get
            {
                return _lazy.Value;
            }
        }

        #endregion

        #region Constants

        private readonly Brush _genericBrush;
        private readonly Brush _errorBrush;
        private readonly Brush _successBrush;
        private readonly Brush _iterationBrush;
        private readonly Brush _iterationBackgroundBrush;
        private readonly Brush _linkBrush;

        /// <summary>
        /// The constructor is public, so new Constants() does all six lookups again, but the static
        /// properties only ever read the lazy instance.
        /// </summary>
        public Constants()
        {
            _genericBrush = EScriptBrushes.GenericBrush.GetBrush();
            _errorBrush = EScriptBrushes.ErrorBrush.GetBrush();
            _successBrush = EScriptBrushes.SuccessBrush.GetBrush();
            _iterationBrush = EScriptBrushes.IterationBrush.GetBrush();
            _iterationBackgroundBrush = EScriptBrushes.IterationBackgroundBrush.GetBrush();
            _linkBrush = EScriptBrushes.LinkBrush.GetBrush();
        }

        public static Brush GenericBrush
        {
            get { return Instance._genericBrush; }
        }

        public static Brush LinkBrush
        {
            get { return Instance._linkBrush; }
        }

        public static Brush ErrorBrush
        {
            get { return Instance._errorBrush; }
        }

        public static Brush SuccessBrush
        {
            get { return Instance._successBrush; }
        }

        public static Brush IterationBrush
        {
            get { return Instance._iterationBrush; }
        }

        public static Brush IterationBackgroundBrush
        {
            get { return Instance._iterationBackgroundBrush; }
        }

        /// <summary>
        /// A fresh dictionary is built per call, so adding or removing entries does not touch the
        /// cache. The Brush values are still the shared objects.
        /// </summary>
        public static Dictionary<EScriptBrushes, Brush> GetBrushes()
        {
            return new Dictionary<EScriptBrushes, Brush>
            {
                {EScriptBrushes.GenericBrush, Instance._genericBrush},
                {EScriptBrushes.ErrorBrush, Instance._errorBrush},
                {EScriptBrushes.SuccessBrush, Instance._successBrush},
                {EScriptBrushes.IterationBrush, Instance._iterationBrush},
                {EScriptBrushes.IterationBackgroundBrush, Instance._iterationBackgroundBrush},
                {EScriptBrushes.LinkBrush, Instance._linkBrush}
            };
        }
        #endregion
    }
}
