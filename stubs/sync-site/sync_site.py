#!/usr/bin/env python3
"""Stand-in for the web-sync site (the website service's gamessync.php) that SyncGameFactory posts to.

A small HTTP/1.1 service on 127.0.0.1 only (Expect: 100-continue is answered by http.server). It checks the
user name and password of each post against its own users (--user NAME:PASSWORD), keeps one season per user
(the games it was sent, the foreign key it handed out for each, and results) and answers from what it stored:

  POST any path but those below, e.g. /gamessync.php: the sync. Form fields syncData (LUSA 2.0 XML, as
      SyncGameFactory.createSyncWebRequest builds it), username, password, updateSeason (0|1), updateGames (ids).
      - wrong user name or password: <SYNCRESPONSE STATUS="INVALIDUSERNAMEPASSWORD">...</SYNCRESPONSE>
      - games the season lacks and updateSeason=0: <SYNCRESPONSE STATUS="UPDATESEASON">what it must create
        </SYNCRESPONSE>, nothing stored
      - else: new games are created with a new foreign key and the result they were sent with, games no longer
        sent are dropped (updateSeason=1 only); known games take the schedule they were sent (time, field,
        division, teams) and keep the site's result unless their ID is in updateGames, which takes the sent one.
        The answer is a LUSA document with every stored game in the request's GAME layout.
  POST /setresult  username, password, game (the scheduler's game ID), status (HOME_WIN, AWAY_WIN, TIE, TBT,
      CANCELED, RAINOUT, EXHIBITION or UNPLAYED), home, away: sets a result on the site side.
  GET /season?username=..&password=..: the stored season, as the sync answers it.

Games are known by the scheduler's game ID (the GAME element's ID attribute). With --data FILE the seasons are
kept in that JSON file across restarts; without it they live in memory.
"""
import argparse
import json
import os
import sys
import threading
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit
from xml.sax.saxutils import escape, quoteattr

STATES = ("HOME_WIN", "AWAY_WIN", "TIE", "TBT", "CANCELED", "RAINOUT", "EXHIBITION", "UNPLAYED")


class Site:
    def __init__(self, users, data_file):
        self.users = users
        self.data_file = data_file
        self.lock = threading.Lock()
        self.seasons = {}
        if data_file and os.path.exists(data_file):
            with open(data_file, encoding="utf-8") as f:
                self.seasons = json.load(f)

    def season(self, user):
        return self.seasons.setdefault(user, {"next_key": 1, "games": {}})

    def save(self):
        if self.data_file:
            with open(self.data_file, "w", encoding="utf-8") as f:
                json.dump(self.seasons, f, indent=1)

    def sync(self, user, sync_data, update_season, update_games):
        posted = parse_games(sync_data)
        season = self.season(user)
        games = season["games"]
        new = [g for g in posted if g["id"] not in games]
        if new and not update_season:
            return sync_response("UPDATESEASON", "%d new game(s)\n" % len(new))
        if update_season:
            sent = set(g["id"] for g in posted)
            for gid in [gid for gid in games if gid not in sent]:
                del games[gid]
        for g in posted:
            stored = games.get(g["id"])
            if stored is None:
                g["foreignkey"] = season["next_key"]
                season["next_key"] += 1
                games[g["id"]] = g
            else:
                for k in ("datetime", "duration", "field", "division", "home", "away"):
                    stored[k] = g[k]
                if g["id"] in update_games:
                    stored["result"] = g["result"]
        self.save()
        return lusa_response(games)

    def set_result(self, user, gid, status, home, away):
        games = self.season(user)["games"]
        if gid not in games:
            return False
        games[gid]["result"] = None if status == "UNPLAYED" else {
            "status": status, "homescore": home, "awayscore": away, "homepoints": None, "awaypoints": None}
        self.save()
        return True


def parse_games(sync_data):
    """The GAME elements of a LUSA 2.0 document, as exportAsLUSA20 writes them."""
    root = ET.fromstring(sync_data.encode("utf-8"))
    games = []
    for e in root.iter("GAME"):
        def part(tag):
            p = e.find(tag)
            return {"id": p.get("ID"), "name": p.text or ""}
        r = e.find("RESULT")
        result = None
        if r is not None:
            result = {"status": r.get("STATUS").upper(), "homescore": int(r.findtext("HOMESCORE")),
                      "awayscore": int(r.findtext("AWAYSCORE")), "homepoints": r.findtext("HOMERANKINGPOINTS"),
                      "awaypoints": r.findtext("AWAYRANKINGPOINTS")}
        games.append({"id": e.get("ID"), "foreignkey": -1, "datetime": e.findtext("DATETIME"),
                      "duration": e.findtext("DURATION"), "field": part("FIELD"), "division": part("DIVISION"),
                      "home": part("HOMETEAM"), "away": part("AWAYTEAM"), "result": result})
    return games


def sync_response(status, message):
    return '<?xml version="1.0" encoding="utf-8"?>\n<SYNCRESPONSE STATUS=%s>%s</SYNCRESPONSE>\n' % (
        quoteattr(status), escape(message))


def lusa_response(games):
    """The stored games in the request's GAME layout: processSyncWebResponse reads the ID as the first attribute,
    FOREIGNKEY as the first child and STATUS as RESULT's first attribute, so the order must stay."""
    out = ['<?xml version="1.0" encoding="utf-8"?>', '<LUSA version="2.0">', '  <GAMES>']
    for gid in sorted(games, key=int):
        g = games[gid]
        out.append('    <GAME ID=%s>' % quoteattr(gid))
        out.append('      <FOREIGNKEY>%d</FOREIGNKEY>' % g["foreignkey"])
        out.append('      <DATETIME>%s</DATETIME>' % escape(g["datetime"] or ""))
        out.append('      <DURATION>%s</DURATION>' % escape(g["duration"] or ""))
        for tag, key in (("FIELD", "field"), ("DIVISION", "division"), ("HOMETEAM", "home"), ("AWAYTEAM", "away")):
            out.append('      <%s ID=%s>%s</%s>' % (tag, quoteattr(g[key]["id"] or ""), escape(g[key]["name"]), tag))
        r = g["result"]
        if r is not None:
            out.append('      <RESULT STATUS=%s>' % quoteattr(r["status"]))
            out.append('        <HOMESCORE>%d</HOMESCORE>' % r["homescore"])
            if r["homepoints"] is not None:
                out.append('        <HOMERANKINGPOINTS>%s</HOMERANKINGPOINTS>' % escape(r["homepoints"]))
            out.append('        <AWAYSCORE>%d</AWAYSCORE>' % r["awayscore"])
            if r["awaypoints"] is not None:
                out.append('        <AWAYRANKINGPOINTS>%s</AWAYRANKINGPOINTS>' % escape(r["awaypoints"]))
            out.append('      </RESULT>')
        out.append('    </GAME>')
    out += ['  </GAMES>', '</LUSA>', '']
    return "\n".join(out)


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"
    site = None

    def answer(self, code, text, content_type="text/xml; charset=utf-8"):
        body = text.encode("utf-8")
        self.send_response(code)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def form(self, query):
        return {k: v[0] for k, v in parse_qs(query, keep_blank_values=True).items()}

    def known_user(self, f):
        return self.site.users.get(f.get("username")) == f.get("password") and f.get("username") in self.site.users

    def do_GET(self):
        url = urlsplit(self.path)
        f = self.form(url.query)
        if url.path != "/season":
            return self.answer(404, "Not found\n", "text/plain")
        if not self.known_user(f):
            return self.answer(403, "Invalid username or password\n", "text/plain")
        with self.site.lock:
            self.answer(200, lusa_response(self.site.season(f["username"])["games"]))

    def do_POST(self):
        length = int(self.headers.get("Content-Length", 0))
        f = self.form(self.rfile.read(length).decode("utf-8"))
        path = urlsplit(self.path).path
        if path == "/setresult":
            if not self.known_user(f):
                return self.answer(403, "Invalid username or password\n", "text/plain")
            status = f.get("status", "").upper()
            try:
                home, away = int(f.get("home", 0)), int(f.get("away", 0))
            except ValueError:
                return self.answer(400, "home and away must be numbers\n", "text/plain")
            if status not in STATES:
                return self.answer(400, "status must be one of %s\n" % ", ".join(STATES), "text/plain")
            with self.site.lock:
                done = self.site.set_result(f["username"], f.get("game", ""), status, home, away)
            if not done:
                return self.answer(404, "No game %s in this season\n" % f.get("game", ""), "text/plain")
            return self.answer(200, "Result set\n", "text/plain")
        if not self.known_user(f):
            return self.answer(200, sync_response("INVALIDUSERNAMEPASSWORD", "The username or password is incorrect."))
        try:
            update_games = set(x for x in f.get("updateGames", "").split(",") if x)
            with self.site.lock:
                text = self.site.sync(f["username"], f.get("syncData", ""), f.get("updateSeason") == "1", update_games)
        except (ET.ParseError, AttributeError, TypeError, ValueError) as e:
            text = sync_response("ERROR", "The sync data could not be read: %s" % e)
        self.answer(200, text)


def main():
    ap = argparse.ArgumentParser(description=__doc__, formatter_class=argparse.RawDescriptionHelpFormatter)
    ap.add_argument("--port", type=int, default=8780)
    ap.add_argument("--user", action="append", default=[], metavar="NAME:PASSWORD", help="a site user (repeatable)")
    ap.add_argument("--data", metavar="FILE", help="JSON file keeping the seasons across restarts")
    a = ap.parse_args()
    if not a.user:
        ap.error("give at least one --user NAME:PASSWORD")
    Handler.site = Site(dict(u.split(":", 1) for u in a.user), a.data)
    server = ThreadingHTTPServer(("127.0.0.1", a.port), Handler)
    print("sync site on http://127.0.0.1:%d/ (users: %s)" % (a.port, ", ".join(Handler.site.users)), file=sys.stderr)
    server.serve_forever()


if __name__ == "__main__":
    main()
