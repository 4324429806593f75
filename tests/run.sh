#!/bin/bash
# Checks each job of the site over HTTP, against the site that ./start.sh serves and its seed events.
U=http://127.0.0.1:8080 J=$(mktemp) pass=0 fail=0
E=ann$(date +%s%N)@test.org F=bob$(date +%s%N)@test.org
get() { curl -s -b $J -c $J -w ' %{redirect_url}' "$U$1" | tr -s '\n ' ' '; }
# post PATH DATA FORM: posts DATA with the anti-forgery token of the form at FORM (default PATH)
post() {
  local t=$(get "${3:-$1}" | grep -o 'Token" type="hidden" value="[^"]*' | sed 's/.*"//')
  curl -s -b $J -c $J -w ' %{redirect_url}' "$U$1" --data-urlencode "__RequestVerificationToken=$t" -d "$2" | tr -s '\n ' ' '
}
titles() { get "$1" | grep -o 'SingleEvent/[0-9]*">[^<]*' | sed 's/.*>//' | paste -sd,; }
check() { if grep -qE -- "$2" <<<"$3"; then pass=$((pass+1)); else fail=$((fail+1)); echo "FAIL: $1"; fi; }

check "home lists this week's events" "^Jazz Night,Food Market,Art Walk$" "$(titles /)"
check "about" "Your application description page" "$(get /Home/About)"
check "contact" "Your contact page" "$(get /Home/Contact)"
check "events" "^Jazz Night,Food Market,Art Walk,Rock Festival,Book Fair$" "$(titles /Events)"
check "events by venue" "^Rock Festival,Jazz Night,Book Fair,Art Walk,Food Market$" "$(titles /Events?sortAsc=venue)"
check "events by date" "^Book Fair,Jazz Night,Food Market,Art Walk,Rock Festival$" "$(titles /Events?sortAsc=date)"
check "free events" "^Jazz Night,Art Walk$" "$(titles /Events?sortAsc=free)"
check "upcoming events" "^Jazz Night,Food Market,Art Walk$" "$(titles /Events?sortAsc=upcoming)"
check "events by title" "^Art Walk,Book Fair,Food Market,Jazz Night,Rock Festival$" "$(titles /Events?sortAsc=title)"
id=$(get /Events | grep -o 'SingleEvent/[0-9]*">Rock' | grep -o '[0-9]*')
check "single event" "<h1>Rock Festival</h1>.*Arena" "$(get /Events/SingleEvent/$id)"
check "search" "1 results for \"GALLERY\".*Art Walk" "$(get /Search?query=GALLERY)"
check "empty search goes home" "8080/$" "$(get /Search?query=)"

check "register" "/Login/Login$" "$(post /Register/Register "firstname=Ann&lastname=Lee&birthday=1990-05-01&email=$E&password=pw&street=Main")"
check "password is stored hashed" "^.{60,}$" "$(PGPASSWORD=eventu psql -h 127.0.0.1 -U eventu eventu -tAc 'SELECT password FROM dbo."USERS" ORDER BY users_id DESC LIMIT 1')"
post /Register/Register "firstname=Bob&lastname=Ray&birthday=1980-02-03&email=$F&password=pw2&street=Side" >/dev/null
check "bad birthday sends the form back" "not valid for birthday" "$(post /Register/Register "birthday=x&email=x$E")"
check "wrong password" "Invalid Credentials" "$(post /Login/Login "email=$E&password=pw2")"
check "log in" "/Welcome$" "$(post /Login/Login "email=$E&password=pw")"
check "welcome" "Log out.*Welcome, $E" "$(get /Welcome)"
check "details are the user's own" "Ann Lee, born 05/01/1990 [0-9:]*, $E, Main," "$(get /UserEditProfile/Details)"
post /UserEditProfile/Index "firstname=Anna&lastname=Leigh&birthday=1991-06-02&street=Road&user_image=me.png" /UserEditProfile >/dev/null
check "edit profile" "Anna Leigh, born 06/02/1991 [0-9:]*, $E, Road, me.png" "$(get /UserEditProfile/Details)"
check "log out" "8080/$" "$(get /Logout)"
for page in /Welcome /UserEditProfile/Details; do check "$page needs a session" "/Login/Login$" "$(get $page)"; done
check "edit needs a session" "/Login/Login$" "$(post /UserEditProfile/Index "firstname=X" /UserEditProfile)"

rm -f $J
echo "$pass passed, $fail failed"
[ $fail = 0 ]
