using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class BootTests
    {
        [Fact]
        public void LogoWaitsTwoSecondsThenLoadsTheLoadingScene()
        {
            Play.Fresh();
            Host.LoadScene("Logo");
            Host.Run(1.9f);
            Assert.Equal("Logo", SceneManager.GetActiveScene().name);
            Host.Run(0.2f);
            Assert.Equal("LogoNext", SceneManager.GetActiveScene().name);
        }
    }
}
