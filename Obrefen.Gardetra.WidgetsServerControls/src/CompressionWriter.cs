using System;
using System.Text;
using System.IO;
using System.Web.UI;
using System.Web;

namespace Obrefen.Gardetra.WidgetsServerControls {
/// <summary>
/// HtmlTextWriter that compacts string output unless the PrettySpacing app setting is on.
/// </summary>
public class CompressionWriter : HtmlTextWriter {
	private TextWriter writer;

   /// <summary>
   /// The setting is read once and cached for the life of the AppDomain. A later change is seen
   /// only after the application restarts.
   /// </summary>
   static bool gotPrettySpacing = false;
   static bool prettySpacing    = false;
   static bool PrettySpacing {
      get {
         if(gotPrettySpacing) return prettySpacing;

         string v = StringUtils.WebConfigAppSettings(
            "Obrefen.Gardetra.WidgetsServerControls.PrettySpacing");
         // Only "true" or "yes", in any letter case, enables it. A missing, empty or other value
         // disables it.
         if(v != null && v.Length > 0)
            if(v.ToLower() == "true" || v.ToLower() == "yes") prettySpacing = true;
            else prettySpacing = false;
         else prettySpacing = false;

         gotPrettySpacing = true;
         return prettySpacing;
      }
   }

   /// <summary>
   /// Same compaction as Write, returned as a string. Null or empty input gives "". Example:
   /// "a\r\n\t\tb  \r\n" becomes "a\nb  \n".
   /// </summary>
   public static string CompressString(string s){
      StringBuilder builder = new StringBuilder();
      if(s == null) return "";
      int length = s.Length;
      if(length == 0) return "";

      if(PrettySpacing){
         builder.Append(s);

      }else{
         bool removeVerticalSpacing = false;

         bool foundText = false;   //newline followed by non-tab, non-space
         int theTextPlace = 0;

         bool foundStopTextPlace = false;  //newline
         int theStopPlace = 0;

         char tc = ' ';

         // Each run of CR/LF collapses to one '\n'. Spaces and tabs after a break are dropped.
         // Text within a line, including trailing spaces, is copied unchanged.
         for(int i = 0; i < length; i++){
            foundText = false;
            foundStopTextPlace = false;
            //look for a newline
            char c = s[i];
            switch(c){
               case '\n':
               case '\r':
                  //set boolean to true
                  removeVerticalSpacing = true;
                  //go to next char
                  continue;
            }

            //if there was a previous found newline and thus
            // insensitive to the space
            if(removeVerticalSpacing){
               // The collapsed newline is written only once a non-newline character follows. If
               // only spaces or tabs remain, the newline stays and nothing after it is written.
               builder.Append('\n');   //add this newline
               //reset boolean to false
               removeVerticalSpacing = false;

               //look thru the rest of the space for a : (non-tab, non-space) OR
               //                                         (newline)
               int j = i;
               // A blank line holding spaces is not fully removed. Its ending newline becomes the
               // start of the copied text, so "a\n  \nb" gives "a\n\nb".
               for(; j < length; j++){
                  tc = s[j];
                  switch(tc){
                     case ' ':
                     case '\t':
                        continue;
                  }
                  //found a non-space or non-tab
                  theTextPlace = j;
                  foundText = true;
                  break;
               }
            }else{
               theTextPlace = i;
               foundText = true;
            }

            if(foundText){
               //look for next : (backslash n)
               int j = theTextPlace + 1;
               for(; j < length; j++){
                  tc = s[j];
                  if(tc == '\n' || tc == '\r'){
                     foundStopTextPlace = true;
                     theStopPlace = j;
                     break;
                  }
               }
               if(foundStopTextPlace){
                  builder.Append(s.Substring(theTextPlace, theStopPlace - theTextPlace));
                  // i lands on the newline, and the loop's i++ steps past it. The flag makes the
                  // next text start on a new line.
                  i = theStopPlace;
                  removeVerticalSpacing = true;
               }else{
                  builder.Append(s.Substring(theTextPlace, length - theTextPlace));
                  i = length;
               }
            }else{
               i = length;
            }
         }

         // Input ending in a line break ends the output with one '\n'.
         if(removeVerticalSpacing) {
            builder.Append('\n');
         }
      }

      return builder.ToString();
   }


   public CompressionWriter(TextWriter writer) : base(writer){
      this.writer = writer;
   }


   /// <summary>
   /// State does not carry between calls. Indentation at the start of a call is kept even if the
   /// previous call ended with a newline. Only this string overload compacts text.
   /// </summary>
   public override void Write(string s){
      bool removeVerticalSpacing = false;
      if(s == null) return;
      int length = s.Length;
      if(length == 0) return;

      if(PrettySpacing){
         base.Write(s);

      }else{
         bool foundText = false;   //newline followed by non-tab, non-space
         int theTextPlace = 0;

         bool foundStopTextPlace = false;  //newline
         int theStopPlace = 0;

         char tc = ' ';

         for(int i = 0; i < length; i++){
            foundText = false;
            foundStopTextPlace = false;
            //look for a newline
            char c = s[i];
            switch(c){
               case '\n':
               case '\r':
                  //set boolean to true
                  removeVerticalSpacing = true;
                  //go to next char
                  continue;
            }

            //if there was a previous found newline and thus
            // insensitive to the space
            if(removeVerticalSpacing){
               base.Write('\n');   //add this newline
               //reset boolean to false
               removeVerticalSpacing = false;

               //look thru the rest of the space for a : (non-tab, non-space) OR
               //                                         (newline)
               int j = i;
               for(; j < length; j++){
                  tc = s[j];
                  switch(tc){
                     case ' ':
                     case '\t':
                        continue;
                  }
                  //found a non-space or non-tab
                  theTextPlace = j;
                  foundText = true;
                  break;
               }
            }else{
               theTextPlace = i;
               foundText = true;
            }

            if(foundText){
               //look for next : (backslash n)
               int j = theTextPlace + 1;
               for(; j < length; j++){
                  tc = s[j];
                  if(tc == '\n' || tc == '\r'){
                     foundStopTextPlace = true;
                     theStopPlace = j;
                     break;
                  }
               }
               if(foundStopTextPlace){
                  base.Write(s.Substring(theTextPlace, theStopPlace - theTextPlace));
                  i = theStopPlace;
                  removeVerticalSpacing = true;
               }else{
                  base.Write(s.Substring(theTextPlace, length - theTextPlace));
                  i = length;
               }
            }else{
               i = length;
            }
         }
      }

      // In pretty mode the flag stays false, so nothing is added.
      if(removeVerticalSpacing) {
         base.Write('\n');
      }
   }
}
}
