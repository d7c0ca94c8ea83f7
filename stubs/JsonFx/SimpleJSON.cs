// Stand-in for SimpleJSON: FacebookModel.cs imports the namespace but uses nothing from it.
namespace SimpleJSON { }
