// Stand-in for the KHD Flurry plug-in's namespace, which AudioService's "using KHD;" names. The plug-in's
// members come with the Flurry stand-in.
namespace KHD
{
}
