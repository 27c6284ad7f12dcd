/*
 * Data read from a level's ldf file, plus tile counts derived from its pixel size.
 */
namespace RolePlaying
{
    public class LevelInfo
    {
        public string folderName;
        public string displayString;
        public int lvlIndex;
        public int width;
        public int height;

        public int tileCountX;
        public int tileCountY;

        public MapObject[,] tiles;
    }
}
