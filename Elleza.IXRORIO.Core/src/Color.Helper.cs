using System;
using System.Drawing;
using Elleza.IXRORIO.Core.DataContracts.Generic;

namespace Elleza.IXRORIO.Core
{
    public class ColorHelper
    {
        /// <summary>
        /// This method is used to Set Color Brightness.
        /// </summary>
        /// <param name="p_nColor">int color</param>
        public static int SetColorBrightness(int p_nColor)
        {
            SolidBrush brush = (SolidBrush)SetColorBrightness(GetColor(p_nColor));
            Color colorObj = brush.Color;

            // Reassembles the colour in little-endian BGRA order, mirroring GetColor, so the
            // result equals Color.ToArgb for the chosen brush.
            byte[] bytes = { colorObj.B, colorObj.G, colorObj.R, colorObj.A };
            int color = BitConverter.ToInt32(bytes, 0);
            return color;
        }

        /// <summary>
        /// This method is used to Get Color.
        /// </summary>
        /// <param name="p_nColor">int color</param>
        public static Color GetColor(int p_nColor)
        {
            byte[] colorRGBBytes = BitConverter.GetBytes(p_nColor);
            // Bytes from BitConverter are little-endian, so byte 3 is alpha and byte 0 is blue:
            // 0xFF102030 gives A=255, R=0x10, G=0x20, B=0x30.
            return Color.FromArgb(colorRGBBytes[3], colorRGBBytes[2], colorRGBBytes[1], colorRGBBytes[0]);
        }

        /// <summary>
        /// This method is used to Set Color Brightness.
        /// </summary>
        /// <param name="p_color">color</param>
        public static Brush SetColorBrightness(Color p_color)
        {
            // Weighted perceived brightness; pure yellow (255,255,0) gives about 241, so black
            // text, while pure blue gives about 66, so white text.
            return ((int)Math.Sqrt(p_color.R * p_color.R * .241 + p_color.G * p_color.G * .691 + p_color.B * p_color.B * .068) >= 130 ? Brushes.Black : Brushes.White);
        }

        /// <summary>
        /// This method is used to Generate Pallet Colors.
        /// </summary>
        public static Color[] GeneratePalletColors()
        {
            return new[]
            {
                Color.LightBlue, Color.LightCoral,
                   Color.LightCyan, Color.LightGoldenrodYellow,
                   Color.LightGray, Color.LightGreen,
                   Color.LightPink, Color.LightSalmon,
                   Color.LightSeaGreen, Color.LightSkyBlue,
                   Color.LightSlateGray, Color.LightSteelBlue,
                   Color.LightYellow,
            };
        }

        /// <summary>
        /// This method is used to Generate Pallet Colors.
        /// </summary>
        public static string[] GeneratePalletColors1()
        {
            return new[]
            {
                "#2b4049","#567786","#282d70","#2e8db6",
                "#6fd2fd","#6ffde4","#237806","#3f9f72",
                "#2fd26f","#00ff00","#feff00","#ffcb00",
            };
        }

        /// <summary>
        /// This method is used to Generate Pallet Colors.
        /// </summary>
        public static string[] GeneratePalletColors2()
        {
            return new[]
            {
                "#151313","#714544","#b13333","#ff0707",
                "#fe8005","#fdc66f","#fdd207","#defc07",
                "#d1d807","#abf750","#21ff00","#0aa81b",
            };
        }

        /// <summary>
        /// This method is used to Generate Pallet Colors.
        /// </summary>
        public static string[] GeneratePalletColors3()
        {
            return new[]
            {
                "#ff0416","#e68e8d","#c431b2","#ff9807",
                "#7b19b1","#ffd888","#3807fd","#ffe900",
                "#078cd8","#bdff85","#00c9ff","#21ff00" ,
            };
        }

        /// <summary>
        /// This method is used to Generate Pallet Colors.
        /// </summary>
        public static string[] GeneratePalletColors4()
        {
            return new[]
            {
                "#04efff","#04ff81","#04acff","#18c60a",
                "#0434ff","#efff00","#7f00ff","#ffa400",
                "#e900ff","#ff3a00","#b00808","#522f2f" ,
            };
        }

        /// <summary>
        /// This method is used to Generate Pallet Colors.
        /// </summary>
        public static string[] GeneratePalletColors5()
        {
            return new[]
            {
                "#0443ff","#04ffda","#04b3ff","#15ff03",
                "#0f9206","#fff483","#ffc66c","#ffa400",
                "#aa6f04","#ff3a00","#b00808","#5b1111" ,
            };
        }

        /// <summary>
        /// This method is used to Generate Pallet Colors.
        /// </summary>
        public static string[] GeneratePalletColors6()
        {
            return new[]
            {
                "#413334","#6f2e2d","#c43131","#ff075b",
                "#b1199a","#ee88ff","#b507fd","#7700ff",
                "#3707d8","#8e85ff","#0057ff","#46bbf5" ,
            };
        }

        /// <summary>
        /// This method is used to Convert Color From String.
        /// </summary>
        /// <param name="p_stringColor">string color</param>
        public static Color ConvertColorFromString(string p_stringColor)
        {
            return (Color)new ColorConverter().ConvertFromString(p_stringColor);
        }

        public static int BlackColor()
        {
            int c2 = Color.Black.ToArgb();

            return c2;
        }

        public static int WhiteColor()
        {
            int c2 = Color.White.ToArgb();

            return c2;
        }

        public static int TransparentColor()
        {
            int c2 = Color.Transparent.ToArgb();

            return c2;
        }

        public static string GetColorForMobileChart(int nColor)
        {
            string colorHexCode = "";

            // The string check is always true for an int; only zero is really filtered out.
            if (nColor != 0 && !string.IsNullOrEmpty(nColor.ToString()))
            {
                // Formatting as hex keeps the alpha byte, so the colour is rebuilt below without
                // it to drop transparency.
                var originalColor = (Color)new ColorConverter().ConvertFromString("#" + nColor.ToString("X6"));

                var color = Color.FromArgb(originalColor.R, originalColor.G, originalColor.B);

                // ToHtml may return a named colour such as "Red" instead of a hex code.
                colorHexCode = System.Drawing.ColorTranslator.ToHtml(color);
            }

            return colorHexCode;
        }

        /// <summary>
        /// This method will return the value according to the corresponding visualization column
        /// </summary>
        /// <param name="ec">EquipmentCurrentData</param>
        /// <param name="p_rtlColor">Visualization</param>
        public static int SetBackgroundColorByVisualizationColor(EquipmentCurrentData ec, String p_rtlColor, string p_rtlColorDisplay)
        {
            // set default to white, if visualization color is not specified and current data is not available
            int backgroundColor = WhiteColor();
            if (ec == null)
            {
                return backgroundColor;
            }

            if (string.IsNullOrEmpty(p_rtlColor))
            {
                return backgroundColor;
            }
            if (p_rtlColorDisplay == CurrentColorDisplay.Fill.ToString())
            {
                // Enum.Parse throws when p_rtlColor is not a defined name; an unmatched member
                // leaves the white default.
                switch ((CardSectionCurrentDataColors)Enum.Parse(typeof(CardSectionCurrentDataColors), p_rtlColor))
                {
                    case CardSectionCurrentDataColors.GeneralStatus:
                        backgroundColor = ec.equipmentStatusColor;
                        break;
                    case CardSectionCurrentDataColors.SpecificStatus:
                        backgroundColor = ec.equipmentStatusSpecificColor;
                        break;
                    case CardSectionCurrentDataColors.UtilizationIndicator:
                        backgroundColor = ec.utilizationColor;
                        break;
                    case CardSectionCurrentDataColors.PPHIndicator:
                        backgroundColor = ec.pphColor;
                        break;
                }
            }
            return backgroundColor;
        }



        /// <summary>
        /// This method will return the border color according to the corresponding visualization column
        /// </summary>
        /// <param name="ec">EquipmentCurrentData</param>
        /// <param name="p_rtlColor">Visualization</param>
        public static int? SetBorderColorByVisualizationColor(EquipmentCurrentData ec, String p_rtlColor, string p_rtlColorDisplay)
        {
            // notify a null value. meaning ignore, if visualization color is not specified and current data is not available
            int? borderColor = null;
            if (ec == null)
            {
                return borderColor;
            }

            if (string.IsNullOrEmpty(p_rtlColor))
            {
                return borderColor;
            }
            if (p_rtlColorDisplay == CurrentColorDisplay.Border.ToString())
            {
                // Same parsing rule as the fill variant; an unmatched member leaves null, meaning
                // no border.
                switch ((CardSectionCurrentDataColors)Enum.Parse(typeof(CardSectionCurrentDataColors), p_rtlColor))
                {
                    case CardSectionCurrentDataColors.GeneralStatus:
                        borderColor = ec.equipmentStatusColor;
                        break;
                    case CardSectionCurrentDataColors.SpecificStatus:
                        borderColor = ec.equipmentStatusSpecificColor;
                        break;
                    case CardSectionCurrentDataColors.UtilizationIndicator:
                        borderColor = ec.utilizationColor;
                        break;
                    case CardSectionCurrentDataColors.PPHIndicator:
                        borderColor = ec.pphColor;
                        break;
                }
            }
            return borderColor;
        }

        public static string GetRandomHexColor()
        {
            // A new Random per call is seeded from the clock, so calls made in quick succession
            // can return the same colour.
            Random random = new Random();
            #region Scramble RGB to a random number between 0-255
            int r = random.Next(0, 256);
            int g = random.Next(0, 256);
            int b = random.Next(0, 256);
            #endregion

            Color randomColor = Color.FromArgb(r, g, b);
             
            //This is for the formatting of the Hex color. We use X2 since we want Hex
            string result = "#" + randomColor.R.ToString("X2") + randomColor.G.ToString("X2") + randomColor.B.ToString("X2");
            return result;
        }

        public static int GetRandomColor()
        {
            Random random = new Random();
            #region Scramble RGB to a random number between 0-255
            int r = random.Next(0, 256);
            int g = random.Next(0, 256);
            int b = random.Next(0, 256);
            #endregion

            Color randomColor = Color.FromArgb(r, g, b);
            // The alpha is always 255, so the result is an opaque ARGB value.
            int retorno = randomColor.ToArgb();
            return retorno;
        }
    }
}
