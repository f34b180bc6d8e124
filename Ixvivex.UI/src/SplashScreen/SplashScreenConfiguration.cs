/*
 * Holds the settings a splash screen is drawn from: five lazily created text elements, a lazily
 * created image element, back color, size, a widget object and a table of style settings per
 * StatusStyle. The constructor sets a white background and fills that table for every StatusStyle
 * value, so the indexer getter finds each defined style. SetAllTextColors and SetAllTextFonts go
 * through the text properties, so calling them creates any element not yet read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Size = System.Drawing.Size;

namespace Ixvivex.UI.SplashScreen
{
   /// <summary>
   /// Describes the Splash Screen configuration instance.
   /// </summary>
   [ExperimentalAttribute("Needs review and documentation.")]
   public class SplashScreenConfiguration : ISplashScreenConfiguration
   {
      private SplashScreenTextElement m_MainText;
      private SplashScreenTextElement m_ProductName;
      private SplashScreenTextElement m_ProductVersion;
      private SplashScreenTextElement m_CompanyName;
      private SplashScreenTextElement m_StatusMessage;
      private SplashScreenImageElement m_Image;

      /// <summary>
      /// Keyed by StatusStyle; an integer cast to StatusStyle that is not a defined value has no
      /// entry, so the indexer getter throws KeyNotFoundException for it.
      /// </summary>
      private readonly IDictionary<StatusStyle, StatusStyleConfiguration> m_StatusStyleConfigurations = new Dictionary<StatusStyle, StatusStyleConfiguration>();

      /// <summary>
      /// Initializes a new <see cref="SplashScreenConfiguration"/> instance.
      /// </summary>
      public SplashScreenConfiguration()
      {
         BackColor = Color.White;
         // Must run in the constructor, because the indexer getter reads the dictionary directly
         // and has no fallback for a missing style.
         InitStatusStyleFonts();
      }

      private void InitStatusStyleFonts()
      {
         foreach (StatusStyle value in Enum.GetValues(typeof(StatusStyle)))
         {
            // Each style gets its own configuration and Font object (9.75 point, black), so
            // replacing one style's entry through the indexer leaves the others unchanged.
            StatusStyleConfiguration statusStyleConfig = new StatusStyleConfiguration()
            {
               Font = new Font("Microsoft Sans Serif", 9.75f),
               Color = Color.Black
            };
            m_StatusStyleConfigurations[value] = statusStyleConfig;
         }
      }

      /// <summary>
      /// Sets all color values of text components used in ModalSplashScreen
      /// </summary>
      /// <param name="color">Gets the new text fore color.</param>
      public void SetAllTextColors(Color color)
      {
         // Reading each property first creates any missing element with black text, and then this
         // color replaces it; Text and Visible are kept.
         MainText.ForeColor = color;
         CompanyName.ForeColor = color;
         ProductName.ForeColor = color;
         ProductVersion.ForeColor = color;
         StatusMessage.ForeColor = color;
      }

      /// <summary>
      /// Sets all font values of text components used in ModalSplashScreen
      /// </summary>
      /// <param name="font">Gets the new text font.</param>
      public void SetAllTextFonts(Font font)
      {
         // The same Font object is assigned to all five elements, so they share one reference.
         MainText.Font = font;
         CompanyName.Font = font;
         ProductName.Font = font;
         ProductVersion.Font = font;
         StatusMessage.Font = font;
      }

      public SplashScreenTextElement MainText
      {
         get
         {
            // Created on first read with the main text resource, black and visible; later reads
            // return the same instance, and with no setter it is changed only through its
            // properties.
            return m_MainText ??
            (m_MainText = new SplashScreenTextElement()
            {
               Text = Properties.Resources.SplashScreenMainText,
               ForeColor = Color.Black,
               Visible = true
            });
         }
      }

      public SplashScreenTextElement ProductName
      {
         get
         {
            // Unlike MainText, no Text is set here, so Text stays null until a caller assigns one;
            // the same holds for the three properties below.
            return m_ProductName ??
            (m_ProductName = new SplashScreenTextElement()
            {
               ForeColor = Color.Black,
               Visible = true
            });
         }
      }

      public SplashScreenTextElement ProductVersion
      {
         get
         {
            return m_ProductVersion ??
            (m_ProductVersion = new SplashScreenTextElement()
            {
               ForeColor = Color.Black,
               Visible = true
            });
         }
      }

      public SplashScreenTextElement CompanyName
      {
         get
         {
            return m_CompanyName ??
            (m_CompanyName = new SplashScreenTextElement()
            {
               ForeColor = Color.Black,
               Visible = true
            });
         }
      }

      public SplashScreenTextElement StatusMessage
      {
         get
         {
            return m_StatusMessage ??
            (m_StatusMessage = new SplashScreenTextElement()
            {
               ForeColor = Color.Black,
               Visible = true
            });
         }
      }

      public SplashScreenImageElement Image
      {
         get
         {
            // Unlike the text elements, Image has a setter; assigning null makes the next read
            // create the default image element again.
            if (m_Image == null)
            {
               m_Image = new SplashScreenImageElement()
               {
                  Resource = Properties.Resources.IxvivexSplash,
                  TransparentMode = false,
                  Fill = true,
                  Visible = true
               };
            }
            return m_Image;
         }
         set { m_Image = value; }
      }

      public Color BackColor { get; set; }

      /// <summary>
      /// Not set by the constructor, so it stays at width 0 and height 0 until assigned.
      /// </summary>
      public Size Size { get; set; }

      public bool ShowText
      {
         // Fixed at true, with no setter.
         get { return true; }
      }

      public object Widget { get; set; }

      public StatusStyleConfiguration this[StatusStyle statusStyle]
      {
         get { return m_StatusStyleConfigurations[statusStyle]; }
         // Adds the style when missing, otherwise replaces it; a null value is stored as given.
         set { m_StatusStyleConfigurations[statusStyle] = value; }
      }
   }
}
