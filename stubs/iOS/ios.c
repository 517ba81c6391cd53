/* Stand-in for the iOS app's native ad and stats side, which IOSManager calls through
   DllImport("__Internal"): each call is printed. Built into libios.so by the player's build. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

static void say(const char *method, const char *a, const char *b)
{
    printf("iOS: %s(%s%s%s)\n", method, a ? a : "", b ? ", " : "", b ? b : "");
    fflush(stdout);
}

void OpenAd(const char *adName) { say("OpenAd", adName, 0); }
void CloseAd(const char *adName) { say("CloseAd", adName, 0); }
void IsAdReady(const char *adName) { say("IsAdReady", adName, 0); }
void ShockPhone(void) { say("ShockPhone", 0, 0); }
void TJCustomEvent(const char *eventId) { say("TJCustomEvent", eventId, 0); }
void TJCustomEvent2(const char *eventId, const char *label) { say("TJCustomEvent2", eventId, label); }
void OpenFeedback(void) { say("OpenFeedback", 0, 0); }
void TJStartLevel(const char *level) { say("TJStartLevel", level, 0); }
void TJFinishLevel(const char *level) { say("TJFinishLevel", level, 0); }
void SetGameName(const char *name) { say("SetGameName", name, 0); }

/* The returned string is freed by the caller's marshaller. */
char *getProjectid(void)
{
    say("getProjectid", 0, 0);
    return strdup("");
}
