// Stand-in for the UMeng Social share plugin's Platform enum (global namespace, as the plugin
// declares it): the share targets ShareSdkCall names.
public enum Platform
{
    SINA,
    WEIXIN,
    WEIXIN_CIRCLE,
}
