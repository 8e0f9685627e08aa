namespace GalbeRa
{
    public static class Variables
    {
        // The program's own folder: <simulator>\MinoTix2010\Versions\PMDG737NGXRB
        public static string StartupPath = "";

        // The simulator's folder, three levels above StartupPath
        public static string FSXpath = "";
    }
}
