/*
 * Holds a banner's image path and what to load after it.
 */
using System;

namespace Core.VO
{
    [Serializable]
    public class BannerVO
    {
        public string banner_file_path;
        public AfterLoadSceneType load_scene_type;
        public string load_scene_code_or_path;
    }
}
