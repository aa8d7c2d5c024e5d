# Stand-in host parts for this machine, sourced by the README's commands: installs the Debian
# packages that are missing, starts a virtual display (Xvfb, on the first free display number) when
# DISPLAY is unset, and a PulseAudio sound server with a null sink when none answers (Mono's
# SoundPlayer spins without a default sound device; the null sink plays in real time, so a sound
# lasts its length).
missing=""
for package in mono-complete xvfb pulseaudio libasound2-plugins; do
  dpkg -s "$package" >/dev/null 2>&1 || missing="$missing $package"
done
if [ -n "$missing" ]; then
  apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing >/dev/null
fi
if [ -z "$DISPLAY" ]; then
  display_file=$(mktemp)
  Xvfb -displayfd 3 -screen 0 1280x1024x24 3>"$display_file" >/dev/null 2>&1 &
  for i in $(seq 100); do [ -s "$display_file" ] && break; sleep 0.1; done
  export DISPLAY=:$(cat "$display_file")
fi
if ! pulseaudio --check 2>/dev/null; then
  pulseaudio --daemonize=yes --exit-idle-time=-1 -n --load=module-null-sink --load=module-native-protocol-unix
fi
