/*
 * Discovers levels on disk and turns each level's ldf file into a LevelInfo. GetLevels scans the
 * level directory, keeps only folders that hold exactly two files, and appends the parsed result
 * for each to Global.Levels. GetLevelInformation reads one folder's ldf file as key:value lines,
 * derives tile counts and throws if any required value is missing.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using System.IO;

namespace RolePlaying
{
    public static class Technicals
    {
        /// <summary>
        /// Get level foldernames under 'Content/Levels'
        /// </summary>
        public static void GetLevels()
        {
            DirectoryInfo levelDir = new DirectoryInfo(Paths.levels);
            DirectoryInfo[] folders = levelDir.GetDirectories();

            for (int i = 0; i <= folders.Length - 1; i++)
            {
                FileInfo[] files = folders[i].GetFiles();
                // A folder with any other file count is skipped without notice.
                if (files.Length == 2)
                {
                    Global.Levels.Add(Technicals.GetLevelInformation(folders[i].Name));
                }
            }
        }

        /// <summary>
        /// Creates a LevelInfo objects based on ldf file named after levels folder
        /// --> please dont change the ldf files
        /// </summary>
        public static LevelInfo GetLevelInformation(string foldername)
        {
            LevelInfo temp = new LevelInfo();    
            temp.lvlIndex = -1;

            // The file must share its folder's name, for example forest/forest.ldf.
            string[] lines = File.ReadAllLines("Content/Levels/" + foldername + "/" + foldername + ".ldf");

            foreach (string s in lines)
            {
                // Only the text between the first and second colons is used as the value, so
                // DisplayName:A:B yields A.
                string[] temp_line = s.Split(':');

                switch(temp_line[0])
                {
                    case "DisplayName":
                        {
                            temp.displayString = temp_line[1];
                            break;
                        }
                    case "Width":
                        {
                            temp.width = Convert.ToInt32(temp_line[1]);
                            break;
                        }
                    case "Height":
                        {
                            temp.height = Convert.ToInt32(temp_line[1]);
                            break;
                        }
                    case "Index":
                        {
                            temp.lvlIndex = Convert.ToInt32(temp_line[1]);
                            break;
                        }
                    default:
                        // Unknown keys are ignored, and a repeated key overwrites the earlier
                        // value.
                        continue;
                }
            }

            temp.folderName = foldername;

            // Integer division drops partial tiles, so a width of 1300 gives 20 tiles of 64.
            temp.tileCountX = temp.width / Global.SpriteWidth;
            temp.tileCountY = temp.height / Global.SpriteHeight;

            // The level index starts at -1 as a not-found marker, so an ldf file that declares
            // Index:-1 is rejected too.
            if (temp.displayString == null || (temp.width == 0 || temp.height == 0) || temp.lvlIndex == -1)
            {
                throw new Exception("Invalid level information file detected! " + foldername);
            }

            return temp;
        }
    }
}
